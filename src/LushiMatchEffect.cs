/*
 * Runs a spinning matching animation. StartRotate spins r0, ping-pongs r1 and r2 quickly and fills
 * each slot under center/offset with a random type name. SlowDown1 lengthens the ping-pong steps,
 * and SlowDown2 plays r1 and r2 through once more. Matched stops the spin, plays the Animation,
 * writes the chosen entry's name and description, and schedules a sound two seconds later. Update
 * plays a sound on each wrap of the x rotation until matched and reorders label and sprite depths
 * by z.
 */
using UnityEngine;

public class LushiMatchEffect : MonoBehaviour
{
    public TweenRotation r1;
    public TweenRotation r2;
    public TweenRotation r0;

    public UILabel lb;
    public UISprite sp;
    bool matched = false;

    public void SlowDown1()
    {
        r1.duration = 0.1f;
        r2.duration = 0.1f;
    }
    public void SlowDown2()
    {

        r1.ResetToBeginning();
        r1.style = UITweener.Style.Once;
        r2.ResetToBeginning();
        r2.style = UITweener.Style.Once;
        r1.PlayForward();
        r2.PlayForward();
    }

    private void StopRotate()
    {
       
        r0.enabled = false;
        r0.transform.localEulerAngles = Vector3.zero;
    }

    public void StartRotate()
    {
        r0.enabled = true;
        r0.ResetToBeginning();
        r0.PlayForward();

        r1.duration = 0.05f;
        r1.style = UITweener.Style.PingPong;
        r1.ResetToBeginning();
        r1.PlayForward();


        r2.style = UITweener.Style.PingPong;
        r2.duration = 0.05f;
        r2.ResetToBeginning();
        r2.PlayForward();

        Transform tf = transform.Find("center/offset");
        for (int i = 0; i < tf.childCount; i++)
        {
            tf.GetChild(i).Find("LB_Title").GetComponent<UILabel>().text = TableBananaMode.Instance.GetRandomType();
        }
    }

    public void Matched(int targetId)
    {
        Animation animation = GetComponent<Animation>();
        animation.Play();

        StopRotate();
        
        DataBananaMode data = TableBananaMode.Instance.GetData(targetId);

        Transform tf = transform.Find("center/offset");
        for (int i = 0; i < tf.childCount; i++)
        {
            // Only the child named target gets the matched name; the other slots keep their random
            // names.
            if (tf.GetChild(i).name == "target")
            {
                tf.GetChild(i).Find("LB_Title").GetComponent<UILabel>().text = Util.GetLanguageStr(data.name_id);
            }
        }
        transform.Find("bg/FR_Des/LB_Des").GetComponent<UILabel>().text = Util.GetLanguageStr(data.des_id) ;

        //play sounds
        Invoke("InvokePlaySound",2);
    }

    void InvokePlaySound()
    {
        matched = true;
        SystemBasis<AudioManager>.Instance.play(AudioFile.Game_Fail, Vector3.zero, 1, false);
    }

    float lastAngleX;
    void Update()
    {
        if (lb != null && sp != null)
        {
            if (!matched)
            {
                // Detects a wrap of the x Euler angle from below 180 to 180 or more with a jump
                // over 340. For example, going from 5 to 350 degrees plays the sound.
                if (lastAngleX < 180)
                {
                    if (transform.eulerAngles.x >= 180)
                    {
                        if (transform.eulerAngles.x - lastAngleX > 340)
                        {
                            SystemBasis<AudioManager>.Instance.play(AudioFile.deathClipOfMonster0, Vector3.zero, 1, false);
                        }

                    }
                }
            }



            lastAngleX = transform.eulerAngles.x;

            // When z is below 0.1, the label and sprite are brought forward with the label over
            // the sprite. Otherwise both are set back to depth 0.
            if (transform.position.z < 0.1f)
            {
                lb.depth = 2;
                sp.depth = 1;
            }
            else
            {
                lb.depth = 0;
                sp.depth = 0;
            }
        }
    }
}
