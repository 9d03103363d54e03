// A small working replacement for the dreamlo leaderboard web service, which can't be had here: its
// two routes, with the board kept in memory while it runs. The game reaches it through http_proxy.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

var board = new Dictionary<string, int>();
var app = WebApplication.Create(args);

// Keeps each name's best score.
app.MapGet("/lb/{privateCode}/add/{name}/{score:int}", (string name, int score) =>
{
    lock (board)
        board[name] = Math.Max(board.GetValueOrDefault(name, score), score);
    return "OK";
});

// Every entry, best first, one "name|score" line each.
app.MapGet("/lb/{publicCode}/pipe", () =>
{
    lock (board)
        return string.Concat(board.OrderByDescending(entry => entry.Value).Select(entry => entry.Key + "|" + entry.Value + "\n"));
});

app.Run();
