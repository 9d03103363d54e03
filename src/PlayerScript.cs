/*
 * Runs the player in a side-scrolling Unity runner. Each frame, Update moves the body along X at a
 * slowly rising speed and reads single-finger swipes, taps and keys to jump, shoot, turn gravity
 * in 45-degree steps or flip it. It also drains a battery counter on a timer. Every death path
 * (leaving a 2.5-unit band around the start Y or Z, running out of batteries, or hitting a hazard
 * or unshielded enemy bullet) sets gameStatus to 0, which Update copies into Time.timeScale to
 * freeze play, then shows the score panel, saves the per-track best in PlayerPrefs and uploads it
 * to a leaderboard. Power-up counts come from PlayerPrefs, are spent by button handlers and timed
 * in lengthTime, and a leaderboard panel downloads and lists up to five rows.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// One leaderboard row; toString joins name and score with a colon, so ("player1", 42) gives
/// "player1: 42".
/// </summary>
public struct HScore{
    public string username;
    public int score;
     
    public HScore(string user, int sc){
        username = user;
        score = sc;
    }

    public string toString(){
        return username + ": " + score;
    }
}

public class PlayerScript : MonoBehaviour {

    Rigidbody rb;
    /// <summary>
    /// Set by OnCollisionStay and cleared by OnCollisionExit, so it means "touching some collider"
    /// and gates the up-swipe, Space and Up-arrow jumps.
    /// </summary>
    bool canJump;
    /// <summary>
    /// Index into gravityNum kept in 0..7 by wrap-around; one step is a 45-degree turn about X and
    /// adding 4 gives the opposite direction.
    /// </summary>
    int gravityIndex;
    /// <summary>
    /// Static and reset to 5 in Start; Update adds 0.0005 per frame while below 8, so the growth
    /// depends on frame rate.
    /// </summary>
    public static float speed = 5f;
    float distance;
    public Text timeT;
    public Rigidbody bullet;
    Vector3 startPosition;
    public GameObject Score;
    bool isDead, paused;
    Vector2 startPos;
    Animator HeadJumpAnim;
    public Text finalScore;
    float bestScore;

    /// <summary>
    /// Eight gravity vectors around the X axis in 45-degree steps, with index 0 pointing straight
    /// down; the diagonal entries have length about 14.1 rather than 10.
    /// </summary>
    Vector3[] gravityNum = new Vector3[8];
    /// <summary>
    /// 1 while running, 0 when paused or dead; Update writes it into Time.timeScale every frame, so
    /// any timeScale change made elsewhere lasts only until the next Update.
    /// </summary>
    int gameStatus = 1;
    float timeToJump = 0.50F;
    public Text Batt;
    /// <summary>
    /// Works like lives: one is lost each time energy runs out, batteries add one or two, and
    /// reaching 0 ends the run.
    /// </summary>
    int batteriesCollected = 4;
    float energy = 5F;
    /// <summary>
    /// Grows by 0.00005 per frame and is subtracted from the 5-second energy reset, so drains come
    /// faster over time; after 10000 frames it is 0.55 and the period is 4.45 seconds.
    /// </summary>
    float timeToRedEne = 0.05F;
    public Material body, head;

    public Texture[] bodyS;
    public Texture[] headS;

    public static Vector3 playersPos;

    public GameObject Shield;
    bool invisible;
    float[] lengthTime = new float[4]; //sheld, invisi, laser, batt
    public Text Spower;
    bool doubleBattery, autoShoot;
     /// <summary>
     /// Countdown for the power-up banner; each power-up button sets it back to 1.8.
     /// </summary>
     float timeToShowSpower = 1.8F;
     /// <summary>
     /// Same index order as lengthTime, with stored counts under the keys shield, invisible, laser
     /// and batt.
     /// </summary>
     int[] amountsVal = new int[4];
     public Text goldT;
     int goldMultiple = 1;
     float timeToShowGold = 1.8F;
     bool goldAdded;
     public Text firstText;
     /// <summary>
     /// Seconds left in the tutorial, split into four 2-second messages while the firstVisit
     /// preference is 1.
     /// </summary>
     float firstVisit = 8F;
     public GameObject FirstV;
     Vector3 fp;
     Vector3 lp;
     /// <summary>
     /// Minimum swipe length in pixels, set in Start to 5% of screen height with integer division;
     /// a 1920-pixel-high screen gives 96.
     /// </summary>
     float dragDistance;
     /// <summary>
     /// True for 0.7 seconds after an up swipe; a horizontal swipe inside that window pushes the
     /// body down instead of up.
     /// </summary>
     bool dragDown;
     float timeToSwipeJump = 0.7F;
     public Text[] HScoreText = new Text[4];
     int trackNum;
     /// <summary>
     /// Persisted in PlayerPrefs and raised once per death; when it reaches exactly 15, Update
     /// shows an ad and resets it to 0.
     /// </summary>
     int numOfDeaths;
     /// <summary>
     /// Checked by ReloadScene before a tap restarts the scene; panel and menu buttons set it false
     /// to block that.
     /// </summary>
     bool reload = true;
     public GameObject main;

    /// <summary>
    /// The private code is used only to add scores and the public code only to read them.
    /// </summary>
    const string privateCode = "YOUR_DREAMLO_PRIVATE_CODE";
    const string publicCode = "YOUR_DREAMLO_PUBLIC_CODE";
    const string webURL = "http://dreamlo.com/lb/";
    
    public HScore[] HScoreList;
    public GameObject HScorePanel;

    public AudioClip clipShoot;
    public AudioClip clipGameOver;
    public AudioClip clipJump;

    /// <summary>
    /// Counts up-swipe jumps in a row; up swipes are ignored once it reaches 15, and horizontal or
    /// down swipes reset it.
    /// </summary>
    int switchGravityCounter;


    /// <summary>
    /// Resets the run and loads saved state; the stored color index must be valid for both bodyS
    /// and headS.
    /// </summary>
    void Start () {

        switchGravityCounter = 0;
        main.SetActive(true);
        gameStatus = 1;
        numOfDeaths = PlayerPrefs.GetInt("numOfDeaths");
        Screen.orientation = ScreenOrientation.Portrait;
        body.mainTexture = bodyS[PlayerPrefs.GetInt("color")];
        head.mainTexture = headS[PlayerPrefs.GetInt("color")];
        rb = GetComponent<Rigidbody>();

        gravityNum[0] = new Vector3(0, -10, 0);
        gravityNum[1] = new Vector3(0, -10, 10);
        gravityNum[2] = new Vector3(0, 0, 10);
        gravityNum[3] = new Vector3(0, 10, 10);
        gravityNum[4] = new Vector3(0, 10, 0);
        gravityNum[5] = new Vector3(0, 10, -10);
        gravityNum[6] = new Vector3(0, 0, -10);
        gravityNum[7] = new Vector3(0, -10, -10);

        // gravityIndex has not been assigned yet on a new component, so it is 0 here and this
        // picks straight-down gravity.
        Physics.gravity = gravityNum[gravityIndex];

        speed = 5F;
        canJump = false;
        gravityIndex = 0;

        distance = 0;
        startPosition = transform.position;

        timeToJump = 0.50F;
        HeadJumpAnim = GetComponentInChildren<Animator>();
        Score.SetActive(false);
        isDead = false;

        trackNum = PlayerPrefs.GetInt("TrackNum");

        bestScore = PlayerPrefs.GetFloat("bestScoreT" + trackNum, 0F);

        // A first visit, marked by the firstVisit preference being 1, starts with 5 batteries
        // instead of 4.
        if(PlayerPrefs.GetFloat("firstVisit") == 1){
            batteriesCollected = 5 ;
        }
        else
        {
            batteriesCollected = 4 ;
        }
        // Shield/invisible/laser
        for (int x = 0; x < 4; x++)
        {
            lengthTime[x] = 10F;
        }

        amountsVal[0] = PlayerPrefs.GetInt("shield");
        amountsVal[1] = PlayerPrefs.GetInt("invisible");
        amountsVal[2] = PlayerPrefs.GetInt("laser");
        amountsVal[3] = PlayerPrefs.GetInt("batt");

        dragDistance = ( Screen.height * 5 ) / 100;

        FirstV.SetActive(false);
        dragDown = false;
        timeToSwipeJump = 0.7F;
        HScorePanel.SetActive(false);
        playShoot = 0.15F;

    }

     void Update() {

        // Uses an exact match on 15, and the reset is written back so the count survives scene
        // reloads.
        if( numOfDeaths == 15){
            ShowAdSkip();
            numOfDeaths = 0;
            PlayerPrefs.SetInt("numOfDeaths", numOfDeaths);
        }

        Time.timeScale = gameStatus;

        timeToRedEne += 0.00005F;

        // Only exactly one touch is handled; two or more fingers are ignored.
        if (Input.touchCount > 0 && Input.touchCount < 2 ){
			
			Touch touch = Input.GetTouch(0);

			if(touch.phase == TouchPhase.Began){
                fp = touch.position;
              	lp = touch.position;
            }

			if(touch.phase == TouchPhase.Moved){
                lp = touch.position;
            }

			if(touch.phase == TouchPhase.Ended){
                lp = touch.position;

			 // A release counts as a swipe if it moved more than dragDistance on either axis;
			 // anything shorter is a tap.
			 if( Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance){
                // The axis with the larger movement decides the direction, so a drag of (120, 80)
                // pixels is a horizontal swipe.
                if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y)){
				    // A right swipe steps gravity one index back and rolls the body +45 degrees
				    // about X to match; from index 0 it wraps to 7, giving (0,-10,-10).
				    if (lp.x > fp.x && Time.timeScale == 1){
                            // Right
                        Debug.Log("Right Swipe");

                        switchGravityCounter = 0;

                        // timeScale is set to 0 and back to 1 within the same frame, before Update
                        // ends.
                        Time.timeScale = 0;
                        
                        rb.velocity = Vector3.zero;
                        // The push is (0,±105,-105) in local space; the downward variant applies
                        // only inside the 0.7-second window after an up swipe.
                        if (dragDown && timeToSwipeJump > 0)
                        {
                            rb.AddRelativeForce(new Vector3(0,-3,-3) *35);
                        }
                        else
                        {
                            rb.AddRelativeForce(new Vector3(0,3,-3) *35);
                        }
                
                        gravityIndex--;
                        if(gravityIndex<0 ){
                            gravityIndex = 7 ;
                        }
                        
                        
                        Physics.gravity = gravityNum[gravityIndex];
                

                        transform.Rotate( new Vector3(45,0,0) );
                        Time.timeScale = 1;

                        // Every horizontal swipe ends the post-jump window and restores its
                        // 0.7-second length.
                        timeToJump = 0.50F;
                        dragDown = false;
                        timeToSwipeJump = 0.7F;

				    }else if (Time.timeScale == 1){
                        // Left
                        Debug.Log("Left Swipe");

                        switchGravityCounter = 0;

                        Time.timeScale = 0;
                    
                        rb.velocity = Vector3.zero;
                        if (dragDown && timeToSwipeJump > 0)
                        {
                            rb.AddRelativeForce(new Vector3(0,-3,3) *35);
                        }
                        else
                        {
                            rb.AddRelativeForce(new Vector3(0,3,3) *35);
                        }
                        
                        // The mirror of the right swipe: index steps forward, wrapping 7 to 0, and
                        // the body rolls -45 degrees.
                        gravityIndex++;
                        if(gravityIndex>7 ){
                            gravityIndex = 0;
                        }
                        
                        Physics.gravity = gravityNum[gravityIndex];
                

                        transform.Rotate( new Vector3(-45,0,0) );
                        Time.timeScale = 1;

                        timeToJump = 0.50F;
                        dragDown = false;
                        timeToSwipeJump = 0.7F;
                    }
                }else{    
                    // Vertical
				    if (lp.y > fp.y && canJump && Time.timeScale == 1 && switchGravityCounter < 15){
                            //up
                        Debug.Log("Up Swipe");

                        switchGravityCounter ++;

                        rb.velocity = Vector3.zero;
                        rb.AddRelativeForce(new Vector3(0,7,0) * 30F);

                        timeToJump = 0.50F;
                        if(PlayerPrefs.GetInt("Sound") ==1 ){
                            AudioSource aud = GetComponent<AudioSource>();
                            aud.clip = clipJump;
                            aud.Play();
                        }
                        dragDown = true;

                    }else if (lp.y < fp.y && Time.timeScale == 1){
                      switchGravityCounter = 0;
                        Debug.Log("Down Swipe");
                        
                        SwitchGravity();
                        //Down
				    }
                }
			 }else{	
				Debug.Log("Tap");
                // ReloadScene restarts the scene after death, or fires one shot while running.
                StartCoroutine(ReloadScene());
			}
		}
      }


        // The Up arrow flips gravity like SwitchGravity but skips its 0.1 timeScale and its
        // timeToJump reset.
        if (Input.GetKeyDown(KeyCode.UpArrow) && canJump){

            Time.timeScale = 0;
                    
            rb.velocity = Vector3.zero;
            rb.AddRelativeForce(new Vector3(0,5,0) * 30F);
                
            gravityIndex += 4;
            if(gravityIndex>7 ){
                gravityIndex -= 8;
            }
            
            Physics.gravity = gravityNum[gravityIndex];
           

            StartCoroutine(TurnOver());
            
            Time.timeScale = 1;

        }else if (Input.GetKeyDown(KeyCode.LeftArrow)){

            Time.timeScale = 0;
                    
            rb.velocity = Vector3.zero;
            rb.AddRelativeForce(new Vector3(0,3,3) *35);
                
            gravityIndex ++;
            if(gravityIndex>7 ){
                gravityIndex = 0;
            }
            
            Physics.gravity = gravityNum[gravityIndex];
           

            transform.Rotate( new Vector3(-45,0,0) );
            Time.timeScale = 1;

        }else if (Input.GetKeyDown(KeyCode.RightArrow)){

            Time.timeScale = 0;
                    
            rb.velocity = Vector3.zero;
            rb.AddRelativeForce(new Vector3(0,3,-3) *35);
                
            gravityIndex --;
            if(gravityIndex<0 ){
                gravityIndex = 7 ;
            }
            
            Physics.gravity = gravityNum[gravityIndex];
          

            transform.Rotate( new Vector3(45,0,0) );
            Time.timeScale = 1;

        }else if (Input.GetKeyDown(KeyCode.A)){
            // Plays "HeadJump" on animator layer 1.
            HeadJumpAnim.Play("HeadJump", 1);
        }

        // Space jumps only when grounded but always spawns a bullet 0.3 units ahead moving at 30
        // along X, and plays the jump clip.
        if (Input.GetKeyDown(KeyCode.Space)){
            if(canJump){
                rb.velocity = Vector3.zero;
                rb.AddRelativeForce(new Vector3(0,7,0) * 30F);
            }
            
            Rigidbody bulletInstance;
        
            bulletInstance = Instantiate(bullet, new Vector3(transform.position.x+0.3f,transform.position.y, transform.position.z), Quaternion.identity);
            bulletInstance.velocity = new Vector3(30,0,0);
            if(PlayerPrefs.GetInt("Sound") ==1 ){
                AudioSource aud = GetComponent<AudioSource>();
                aud.clip = clipJump;
                aud.Play();
            }
        }
        if (Input.GetKeyDown(KeyCode.B)){
            SceneManager.LoadScene("MainScene");
        }

        // Translate works in local space, but every rotation here is about X, so local X stays
        // world X and the run always advances along world X.
        transform.Translate(new Vector3( Time.deltaTime * speed,0,0));
        if (speed < 8){
            speed += 0.0005F;
        }
        // The score is the raw world X position, cut to an int for display.
        distance = transform.position.x;
        timeT.text = "Score: " + (int)distance ;

        // The run ends if Z drifts more than 2.5 from the start; starting at z 0, z 2.6 or -2.6 is
        // a death.
        if (startPosition.z > transform.position.z + 2.5F || startPosition.z < transform.position.z - 2.5F)
        {

            // The death block runs on every frame the condition holds, but only the frame with
            // gameStatus still 1 counts the death. Later frames change nothing new, because
            // bestScore already equals distance and the game-over clip plays once.
            if (gameStatus == 1){
                numOfDeaths++;
                PlayerPrefs.SetInt("numOfDeaths", numOfDeaths);
            }
            gameStatus = 0;
            Score.SetActive(true);
            isDead = true;
            playClipGameOver();   
            if (distance > bestScore)
            {
                bestScore = distance;
                PlayerPrefs.SetFloat("bestScoreT" + trackNum, distance);
                AddNewHighScore( PlayerPrefs.GetString("username") , (int)bestScore );
            }


            finalScore.text = "Score: " + (int)distance + "\nBest score: " + (int)bestScore;

        }else if (startPosition.y > transform.position.y + 2.5F || startPosition.y < transform.position.y - 2.5F)
        {
            if (gameStatus == 1){
                numOfDeaths++;
                PlayerPrefs.SetInt("numOfDeaths", numOfDeaths);
            }
            gameStatus = 0;
            Score.SetActive(true);
            isDead = true;
            playClipGameOver();   
            if (distance > bestScore)
            {
                bestScore = distance;
                PlayerPrefs.SetFloat("bestScoreT" + trackNum, distance);
                AddNewHighScore( PlayerPrefs.GetString("username") , (int)bestScore );
            }


            finalScore.text = "Score: " + (int)distance + "\nBest score: " + (int)bestScore;
        }

        // Time.deltaTime is scaled by timeScale, so energy stops draining while paused or dead.
        energy -= Time.deltaTime;
        if(energy <=0 ){
            batteriesCollected --;
            // The reset keeps the ever-growing timeToRedEne cut, so each later battery lasts a
            // little less than 5 seconds.
            energy = 5 - timeToRedEne;
        }
        if( batteriesCollected <=0 ){
            if (gameStatus == 1){
                numOfDeaths++;
                PlayerPrefs.SetInt("numOfDeaths", numOfDeaths);
            }
            gameStatus = 0;
            Score.SetActive(true);
            isDead = true;
            playClipGameOver();   
            if (distance > bestScore)
            {
                bestScore = distance;
                PlayerPrefs.SetFloat("bestScoreT" + trackNum, distance);
                AddNewHighScore( PlayerPrefs.GetString("username") , (int)bestScore );
            }


            finalScore.text = "Score: " + (int)distance + "\nBest score: " + (int)bestScore;
        }
        
        Batt.text = batteriesCollected + "";

        // Copied to a static each frame so other scripts can read the player position without a
        // reference.
        playersPos = transform.position;

        // Each timer counts down only while its power-up is active. On expiry, or while inactive,
        // it is put back to 10 and the power-up is turned off, so each activation lasts 10 seconds
        // of scaled time.
        if(Shield.activeSelf && lengthTime[0] > 0F){
            lengthTime[0] -= Time.deltaTime;
        }else{
            lengthTime[0] = 10F;
            Shield.SetActive(false);
        }

        if(invisible && lengthTime[1] >0F){
            lengthTime[1] -= Time.deltaTime;
        }else{
            lengthTime[1] = 10F;
            invisible = false;
        }

        if(autoShoot && lengthTime[2] >0F){
            lengthTime[2] -= Time.deltaTime;
            // Auto-shoot calls Shoot every frame, so the fire rate follows the frame rate.
            Shoot();
        }else{
            lengthTime[2] = 10F;
            autoShoot = false;
        }

        if(doubleBattery && lengthTime[3] >0F){
            lengthTime[3] -= Time.deltaTime;
        }else{
            lengthTime[3] = 10F;
            doubleBattery = false;
        }

        // The banner shows for the first 1.8 seconds after an activation and is then cleared, but
        // only while a power-up is still active.
        if(invisible || Shield.activeSelf || doubleBattery || autoShoot){
            timeToShowSpower -= Time.deltaTime;
            if(timeToShowSpower >0 ){
                Spower.text = "Upgrade activated for 10 seconds!" ;
            }else{
                Spower.text = string.Empty ;
            }
        }

        // Pays 25 gold once per 50 units of X. goldMultiple is the next multiple: crossing x = 100
        // with goldMultiple 2 pays and sets it to 3, so the next payout is at 150.
        if(transform.position.x >= 50 * goldMultiple ){
            
            // The Gold preference defaults to 0 when missing.
            PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold",0)+25 );
            goldMultiple++;
            goldAdded = true;
        }
        // While no gold is pending, the timer is reset to 0.8 each frame, so the message shows for
        // about 0.8 seconds after each payout, not 1.8.
        timeToShowGold -= Time.deltaTime;
        if(timeToShowGold >0 && goldAdded ){
            goldT.text = "25 Gold blocks recieved" ;
        }else{
            goldT.text = string.Empty ;
            timeToShowGold = 0.8F;
            goldAdded = false;
        }

        if(PlayerPrefs.GetFloat("firstVisit") == 1){
            firstVisit -= Time.deltaTime;
            // When the countdown ends, the preference is cleared so the next Start gives 4
            // batteries. Between 0.1 and 0 seconds the last message stays.
            if(firstVisit < 0){
                PlayerPrefs.SetFloat("firstVisit",0F);
                FirstV.SetActive(false);
            }else{
                FirstV.SetActive(true);
                if(firstVisit > 6 ){
                    firstText.text = "Swipe horizontally to move horizontally" ;
                }else if(firstVisit > 4 ){
                    firstText.text = "Swipe up to jump" ;
                }else if(firstVisit > 2 ){
                    firstText.text = "Swipe down to switch gravity     " ;
                }else if(firstVisit > 0.1F ){
                    firstText.text = "Tap buttons for upgrades" ;
                }
            }
        }

        // Ends the post-jump window after 0.7 seconds of scaled time.
        if(dragDown ){
            timeToSwipeJump -= Time.deltaTime;
            if (timeToSwipeJump <= 0F)
            {
                dragDown = false;
                timeToSwipeJump = 0.7F;
            }
        }
    }

    /// <summary>
    /// Fires for any collider, so touching a wall also allows jumping.
    /// </summary>
    void OnCollisionStay (Collision col){
	    canJump = true;
    }

    /// <summary>
    /// Hits are matched by exact object name; "bulletE(Clone)" is the name Unity gives an
    /// instantiated copy of an object named bulletE.
    /// </summary>
    void OnCollisionEnter (Collision col){

        if( col.gameObject.name == "bulletE(Clone)" && Shield.activeSelf ){
            Destroy(col.gameObject);
        }

        else if(col.gameObject.name == "PA_Drone" || col.gameObject.name == "PA_Warrior" || col.gameObject.name == "Crate" 
            || col.gameObject.name == "Laser"  ){
            // While invisible, the hazard's own collider is disabled so the player passes through
            // it, and it stays disabled after the power-up ends.
            if(invisible ){
                col.gameObject.GetComponent<Collider>().enabled = false;
            }else{

            if (gameStatus == 1){
                numOfDeaths++;
                PlayerPrefs.SetInt("numOfDeaths", numOfDeaths);
            }    
            gameStatus = 0;
            Score.SetActive(true);
            isDead = true;
            playClipGameOver();   
            if (distance > bestScore)
            {
                bestScore = distance;
                PlayerPrefs.SetFloat("bestScoreT" + trackNum, distance);
                AddNewHighScore( PlayerPrefs.GetString("username") , (int)bestScore );
            }

            finalScore.text = "Score: " + (int)distance + "\nBest score: " + (int)bestScore;
            }
        }
        else if(col.gameObject.name == "Battery" && doubleBattery){
            Destroy(col.gameObject);
            batteriesCollected += 2;
        }
        else if(col.gameObject.name == "Battery" && !doubleBattery){
            Destroy(col.gameObject);
            batteriesCollected ++;
        }else if(col.gameObject.name == "bulletE(Clone)" && !Shield.activeSelf){
             if (gameStatus == 1){
                numOfDeaths++;
                PlayerPrefs.SetInt("numOfDeaths", numOfDeaths);
            }
            gameStatus = 0;
            Score.SetActive(true);
            isDead = true;
            playClipGameOver();   
            if (distance > bestScore)
            {
                bestScore = distance;
                PlayerPrefs.SetFloat("bestScoreT" + trackNum, distance);
                AddNewHighScore( PlayerPrefs.GetString("username") , (int)bestScore );
            }

            finalScore.text = "Score: " + (int)distance + "\nBest score: " + (int)bestScore;
        }
    }

    void OnCollisionExit (Collision col){
	     // Leaving any one collider clears canJump, even while touching another, until the next
	     // OnCollisionStay for a remaining contact sets it again.
	     canJump = false;
    }

    /// <summary>
    /// Throttles the auto-fire sound to one play per 0.15 seconds of accumulated frame time.
    /// </summary>
    private float playShoot = 0.15F;
    /// <summary>
    /// Does nothing unless the game is running, and spawns faster bullets than Space does: 0.8
    /// units ahead at 40 along X. Manual shots play the sound every time, while auto-fire shots
    /// share the throttle.
    /// </summary>
    public void Shoot(){
          if (gameStatus == 1){
            Rigidbody bulletInstance;
        
            bulletInstance = Instantiate(bullet, new Vector3(transform.position.x+0.8f ,transform.position.y, transform.position.z), Quaternion.identity);
            bulletInstance.velocity = new Vector3(40,0,0);
            if (!autoShoot)
            {
                if(PlayerPrefs.GetInt("Sound") ==1 ){
                    AudioSource autoS = GetComponent<AudioSource>();
                    autoS.clip = clipShoot;
                    autoS.Play();
                }
            }
            else if (autoShoot)
            {
                 playShoot -= Time.deltaTime;
                 if(playShoot <= 0F && PlayerPrefs.GetInt("Sound") ==1 ){
                    AudioSource aud = GetComponent<AudioSource>();
                    aud.clip = clipShoot;
                    aud.Play();
                    playShoot = 0.15F;
                }
            }
        }
    }

    public void muteBtn(){
        reload = false; 
        // Any stored value other than 1, including a missing key, turns sound on.
        if(PlayerPrefs.GetInt("Sound") == 1 ){
            PlayerPrefs.SetInt("Sound",0);
        }else{
            PlayerPrefs.SetInt("Sound",1);
        }
        reload = true;
    }

    public void PauseBtn(){
        // timeScale must be exactly 1 to pause, so a press while TurnOver holds it at 0.8 takes
        // the resume branch. Presses after death are ignored.
        if (Time.timeScale == 1 && !isDead)
        {
            gameStatus = 0;
            paused = true;
        }
        else if(!isDead)
        {
            gameStatus = 1;
            paused = false;
        }
    }

    /// <summary>
    /// Works only while running. It flips gravity to the opposite side and pushes the player by
    /// (0,150,0), then TurnOver turns the body over.
    /// </summary>
    public void SwitchGravity()
    {
        if (gameStatus == 1)
        {
            Time.timeScale = 0.1F;

            rb.velocity = Vector3.zero;
            rb.AddRelativeForce(new Vector3(0,5,0) * 30F);

            // Adding 4 wraps modulo 8, for example 6 becomes 10 and then 2.
            gravityIndex += 4;
            if(gravityIndex>7 ){
                gravityIndex -= 8;
            }

            Physics.gravity = gravityNum[gravityIndex];
            

            StartCoroutine(TurnOver());
            Time.timeScale = 1;
            timeToJump = 0.50F;
        }
    }

    public void homeBtn(){
        // Clearing reload stops a pending tap from restarting MainScene.
        reload = false;
        SceneManager.LoadScene("MenuScene");
    }

    /// <summary>
    /// Each of these four handlers needs a positive stored count, the power-up inactive and the
    /// game running. It then turns the power-up on, spends one, restarts the banner and saves the
    /// new count.
    /// </summary>
    public void shield(){
        if(amountsVal[0] >0 && !Shield.activeSelf && gameStatus == 1){
            Shield.SetActive(true);
            amountsVal[0]--;
            timeToShowSpower = 1.8F;
            PlayerPrefs.SetInt("shield",amountsVal[0]);
        }
    }
    public void zeroMass(){
        if(amountsVal[1] >0  && !invisible && gameStatus == 1){
            invisible = true;
            amountsVal[1]--;
             timeToShowSpower = 1.8F;
             PlayerPrefs.SetInt("invisible",amountsVal[1]);
        }
    }
    public void laserGun(){
        if(amountsVal[2] >0 && !autoShoot && gameStatus == 1){
             autoShoot = true;
            amountsVal[2]--;
             timeToShowSpower = 1.8F;
              PlayerPrefs.SetInt("laser",amountsVal[2]);
        }
    }
    public void doubleBatt(){
        if(amountsVal[3] >0 && !doubleBattery && gameStatus == 1){
             doubleBattery = true;
             amountsVal[3]--;
             timeToShowSpower = 1.8F;
             PlayerPrefs.SetInt("batt",amountsVal[3]);
        }
    }

    /// <summary>
    /// Lets the game-over clip play at most once per scene load, even though every death frame
    /// calls this.
    /// </summary>
    bool playClip = true;
    bool playClip2 = true;
    public void playClipGameOver()
    {
        if( playClip && PlayerPrefs.GetInt("Sound") ==1 ){
            AudioSource aud1 = GetComponent<AudioSource>();
            aud1.clip = clipGameOver;
            aud1.Play();
            playClip = false;
        }
    }

    public void ShowAdSkip()
    {
        // Unity Ads shows the "video" placement only when ready; otherwise it just logs.
        if (Advertisement.IsReady()) {
            var options = new ShowOptions { resultCallback = HandleResult };
            Advertisement.Show("video", options);
        } else {
             print("Ad not ready");
        }
    }

    void HandleResult(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched ad adds 100 gold; skipped and failed views give nothing.
            case ShowResult.Finished:
                PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + 100 );
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    #region H_SCORE_SCORE

    /// <summary>
    /// Disables tap restarts while the panel is open and starts the download that fills the rows.
    /// </summary>
    public void HScoreButton()
    {
        reload = false;
        HScorePanel.SetActive(true);
        main.SetActive(false);

        DownloadHighScoresFromDB();
    }
    /// <summary>
    /// Closing the panel allows tap restarts again.
    /// </summary>
    public void HScoreButtonBack()
    {
        reload = true;
        HScorePanel.SetActive(false);
        main.SetActive(true);
    }

    /// <summary>
    /// A tap restarts only when the game is stopped, not paused, and reload is set; while running
    /// and not paused it shoots; while paused it does nothing. Thread.Sleep blocks the main thread
    /// for 5 ms.
    /// </summary>
    IEnumerator ReloadScene(){
        System.Threading.Thread.Sleep(5);

        if(gameStatus == 0 && !paused && reload){
            SceneManager.LoadScene("MainScene");
        }else if (gameStatus == 1 && !paused){
            Shoot();
        }
         yield return new WaitForSeconds (0);
    }

    /// <summary>
    /// 24 steps of 7.5 degrees make a 180-degree roll. Each step waits 0.005 seconds of scaled
    /// time, so the roll takes at least 24 frames.
    /// </summary>
    IEnumerator TurnOver() {
        for (int i = 0; i < 24; i++) {
            Time.timeScale = 0.8F;
            transform.Rotate(7.5F,0,0);
            yield return new WaitForSeconds(0.005f);
        }
        Time.timeScale = 1;
    }

     public void AddNewHighScore(string username, int score)
    {
        StartCoroutine(UploadNewHighscore(username, score));
    }
 
    //Грузим с БД
    public void DownloadHighScoresFromDB()
    {
        StartCoroutine(DownloadHighScores());
    }
 
    #region IEnumerator
    /// <summary>
    /// The request path is the base address, the private code, "/add/", the URL-escaped name, "/",
    /// then the score. An empty error counts as success, and only a log line reports the result.
    /// </summary>
    IEnumerator UploadNewHighscore(string username, int score)
    {
        WWW www = new WWW(webURL + privateCode + "/add/" + WWW.EscapeURL(username) + "/" + score);
        yield return www;
 
        if (string.IsNullOrEmpty(www.error))
        {
            print("Upload successful");
        }
        else
        {
            print("Error uploading:" + www.error);
        }
    }
 
    //Пять лучших счетов
    IEnumerator DownloadHighScores()
    {
        // "/pipe/" asks for rows as newline-separated lines of pipe-separated fields. On error,
        // all five labels get the offline message.
        WWW www = new WWW(webURL + publicCode + "/pipe/");
        yield return www;
 
        if (string.IsNullOrEmpty(www.error))
        {
             FormatHighScores(www.text);
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                HScoreText[i].text = "No data or Wi-Fi";
            }
            print("Error downloading:" + www.error);
        }
    }
 
 
    void FormatHighScores(string textStream)
    {
        // Blank lines are dropped, so a trailing newline adds no entry. HScoreList is sized to the
        // number of rows returned, not to five.
        string[] entries = textStream.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        HScoreList = new HScore[entries.Length];
 
        for (int i = 0; i < 5; i++)
        {
            if (entries.Length > i)
            {
                // Field 0 is the name and field 1 the score, so "player1|42|..." becomes "player1:
                // 42". A non-numeric second field makes int.Parse throw.
                string[] entryInfo = entries[i].Split(new char[] { '|' });

                HScoreList[i] = new HScore(entryInfo[0], int.Parse( entryInfo[1] ));

                HScoreText[i].text = HScoreList[i].toString();
            }
            else
            {
                // Slots with no matching row get the offline message.
                HScoreText[i].text = "No data or Wi-Fi is off.";
            }
        }
    }
    #endregion
#endregion
}
