/*
 * Turns multi-touch input into four on-screen driving buttons and feeds them to AxisCarController.
 * Start sets the hit rectangles from screen fractions. Update tests every touch against them each
 * frame, sets the static isRace, isBrake, isLeft and isRight flags and SteerInput. OnGUI draws
 * each button normal or active and sets Race and Brake from those flags. Being static, the flags
 * are shared state for other scripts.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class touchscreen : MonoBehaviour
{

    public static bool isFuel = true;
    public int temp;
    public static int temp1;
    public Texture2D Racebtn;
    public Texture2D RacebtnActive;
    public Texture2D Brakebtn;
    public Texture2D BrakebtnActive;
    public Texture2D Leftbtn;
    public Texture2D LeftbtnActive;
    public Texture2D Rightbtn;
    public Texture2D RightbtnActive;
    public int Amount;
    public string s;
    public Vector2 pos = new Vector2(20, 40);
    public Vector2 size = new Vector2(60, 20);

    public Rect RacebtnRect;
    public Rect BrakebtnRect;
    public Rect LeftbtnRect;
    public Rect RightbtnRect;
    public static bool isRace, isBrake, loadingbar, isCrashed, isPaused, isResume, isMission, isComplete, isLeft, isRight, isQuit;
    public bool isTime, isMissionfailed, isLoading;
    public static bool addTime;

    public float progress;
    public Texture2D progressBarEmpty;  // The Empty texture.
    public Texture2D progressBarFull;   // The Full texture.
    private float starttime;
    private float time1;
    private GameObject newpos;
    private GameObject oldpos;
    private GameObject miss;
    /// <summary>
    /// For each button, Hit means some touch this frame was inside it and Missed means some touch
    /// was outside it; both true means one finger on the button and another elsewhere.
    /// </summary>
    public bool raceHit,raceMissed,brakeHit,brakeMissed,leftHit,leftMissed,rightHit,rightMissed;
    private void Start()
    {
        // Touch positions count y up from the bottom while GUI counts down from the top, so race's
        // hit area, 0.076 to 0.276 of the height from below, lies about where OnGUI draws it at
        // 0.72 to 0.91 from above.
        RacebtnRect = new Rect(Screen.width * 0.85f, Screen.height * 0.076f, Screen.width * 0.115f, Screen.height * 0.2f);
        BrakebtnRect = new Rect(Screen.width * 0.7f, Screen.height * 0.09f, Screen.width * 0.13f, Screen.height * 0.13f);
        LeftbtnRect = new Rect(Screen.width * 0.035f, Screen.height * 0.073f, Screen.width * 0.115f, Screen.height * 0.2f);
        RightbtnRect = new Rect(Screen.width * 0.2f, Screen.height * 0.08f, Screen.width * 0.14f, Screen.height * 0.17f);
        isRace = false;
        isBrake = false;
        isLeft =false;
        isRight = false;
        raceHit = false;
        raceMissed = false;
        leftHit = false;
        leftMissed = false;
        rightHit = false;
        rightMissed = false;
        brakeHit = false;
        brakeMissed = false;

    }
    private void Update() {
        if (Input.touchCount > 0)
        {
            // Each touch overwrites the four flags, so the last touch decides them. The Hit and
            // Missed flags record that some touch hit or missed the button this frame.
            raceHit = raceMissed = brakeHit = brakeMissed = leftHit = leftMissed = rightHit = rightMissed = false;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (RacebtnRect.Contains(touch.position))
                {
                    isRace = true;
                    raceHit = true;
                }
                else
                {
                    isRace = false;
                    raceMissed = true;
                }
                if (BrakebtnRect.Contains(touch.position))
                {
                    isBrake = true;
                    brakeHit = true;
                }
                else
                {
                    isBrake = false;
                    brakeMissed = true;
                }
                if (LeftbtnRect.Contains(touch.position))
                {
                    isLeft = true;
                    leftHit = true;
                }
                else
                {
                    isLeft = false;
                    leftMissed = true;
                }
                if (RightbtnRect.Contains(touch.position))
                {
                    isRight = true;
                    rightHit = true;
                }
                else
                {
                    isRight = false;
                    rightMissed = true;
                }

            }
        } else
        {
            // With no touches every button is released, so steering returns to 0 and OnGUI sets
            // Race and Brake to 0.
            isRace = false;
            isBrake = false;
            isLeft = false;
            isRight = false;
            raceHit = false;
            raceMissed = false;
            leftHit = false;
            leftMissed = false;
            rightHit = false;
            rightMissed = false;
            brakeHit = false;
            brakeMissed = false;
        }
        // Because the last touch decides each flag, a two-finger combo can lose the first finger's
        // button. Example: touch 0 on race and touch 1 on right leave isRace false and isRight
        // true; this restores isRace. The reverse order is handled by the right rule below.
        if(raceHit && raceMissed && isRight && Input.touchCount == 2)
        {
            isRace = true;
            leftHit = false;
            leftMissed = false;
        }
        if (raceHit && raceMissed && isLeft && Input.touchCount == 2)
        {
            isRace = true;
            rightHit = false;
            rightMissed = false;
        }
        // Restores brake when a steering touch came after the brake touch.
        if (brakeHit && brakeMissed && isLeft && Input.touchCount == 2)
        {
            isBrake = true;
        }
        if (brakeHit && brakeMissed && isRight && Input.touchCount == 2)
        {
            isBrake = true;
        }
        // Covers race touched last: touch 0 on left, touch 1 on race leave isLeft false, and
        // isRace true sets it back. Left's record is cleared afterwards.
        if (leftHit && leftMissed && isRace && Input.touchCount == 2)
        {
            isLeft = true; leftHit = false;
            leftMissed = false;
        }
        if (rightHit && rightMissed && isRace && Input.touchCount == 2)
        {
            isRight = true; rightHit = false;
            rightMissed = false;
        }
        
        // Left takes precedence if both steering flags are set, giving -0.5; right alone gives 0.5
        // and neither gives 0.
        if (isLeft)
        {
            AxisCarController.SteerInput = -0.5f;
        } else if(isRight)
        {
            AxisCarController.SteerInput = 0.5f;
        }else
        {
            AxisCarController.SteerInput = 0;
        }
         
    }

    public void OnGUI()
    {
        Debug.Log(gameObject.name);
        // While GUIManager.GameISStopped is true nothing is drawn, and since Race and Brake are
        // written here rather than in Update they keep their last values.
        if (!GUIManager.GameISStopped)
        {
            if (isTime)
            {
                
            }


            if (isTime)
            {
                
            }
            if (isRace)
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.85f, Screen.height * 0.72f, Screen.width * 0.13f, Screen.height * 0.188f), RacebtnActive);
                AxisCarController.Race = 1;
            }
            else
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.85f, Screen.height * 0.72f, Screen.width * 0.13f, Screen.height * 0.188f), Racebtn);
                AxisCarController.Race = 0;
            }
            if (isBrake)
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.7f, Screen.height * 0.78f, Screen.width * 0.13f, Screen.height * 0.13f), BrakebtnActive);
                AxisCarController.Brake = 1;

            }
            else
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.7f, Screen.height * 0.78f, Screen.width * 0.13f, Screen.height * 0.13f), Brakebtn);
                AxisCarController.Brake = 0;

            }


            if (isLeft)
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.01f, Screen.height * 0.75f, Screen.width * 0.14f, Screen.height * 0.17f), LeftbtnActive);
                
            }
            else
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.01f, Screen.height * 0.75f, Screen.width * 0.14f, Screen.height * 0.17f), Leftbtn);
                
            }
            if (isRight)
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.2f, Screen.height * 0.75f, Screen.width * 0.14f, Screen.height * 0.17f), RightbtnActive);
                
            }
            else
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.2f, Screen.height * 0.75f, Screen.width * 0.14f, Screen.height * 0.17f), Rightbtn);
                
            }
        }
    }

    /// <summary>
    /// Scales a length given for a 480-pixel-high layout to the current screen: value 240 on a
    /// 1080-pixel screen gives x = 50 and returns 540.
    /// </summary>
    int GetHeight(float value)
    {
        float x = value * 100 / 480;
        return (int)((Screen.height) * x / 100);
    }

    /// <summary>
    /// Same for widths against an 800-pixel layout: 400 on a 1920-pixel screen returns 960.
    /// </summary>
    int GetWidth(float value)
    {
        float x = value * 100 / 800;
        return (int)((Screen.width) * x / 100);
    }
    /// <summary>
    /// These public methods take no arguments, reset mission flags (dothedance also sets the static
    /// isCrashed) and print a fixed message; DoTheDance and dothedance differ only in letter case
    /// and are separate methods.
    /// </summary>
    public void DoTheDance()
    {
        isMission = false;
        print("sadasf");
    }
    public void dothedance()
    {
        isMissionfailed = false;
        isCrashed = true;
        isMission = false;
        print("sadasf");
    }
    public void DoThe()
    {
        print("sadasf");
    }
}
