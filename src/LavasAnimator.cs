using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LavasAnimator : MonoBehaviour {


    Quaternion initialRot;

    public Sprite[] rollFrames; //Sprite frames for a base
    public float frameRate; //Adjustable rate per second


    void Awake()
    {

    }


    /// <summary>
    /// Stopping first keeps two copies of the loop from running at once.
    /// </summary>
    public void StartSpriteAnimation()
    {
        StopSpriteAnimation();
        GetComponent<Image>().enabled = true;
        StartCoroutine("AnimateRoll");


    }

    public void StopSpriteAnimation()
    {
        StopCoroutine("AnimateRoll");
        GetComponent<Image>().enabled = false;
    }


    //This loops through the sprites to animate
    public IEnumerator AnimateRoll()
    {
        while (true)
        {
            foreach (Sprite frame in rollFrames)
            {
                GetComponent<Image>().sprite = frame;
                // Uses real time, so the animation keeps running while timeScale is 0. For
                // example, a frameRate of 10 gives 0.1 s per frame.
                yield return new WaitForSecondsRealtime(1 / frameRate);
            }
        }
    }

    /// <summary>
    /// Obsolete now since the visuals are not managed a/c to this script anymore
    /// </summary>
    void SetToInitial()
    {
    	GetComponent<Image>().sprite = rollFrames[0];
    	GetComponent<Image>().enabled = true;
    }
}
