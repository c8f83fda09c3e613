/*
 * After freezeTime seconds, adds a tap prompt. The first tap after that moves the tutorial to
 * Movement, destroys this screen and spawns the thumbstick hint next to the joypad. The hint is
 * wired to the joypad's sprite and controller and registered with the TutorialController on the
 * object named Tutorial.
 */
using UnityEngine;

public class WelcomeScreen : MonoBehaviour
{
    public tk2dTextMesh welcomeText;
    public float freezeTime;
    public TutorialController tutorial;
    public OnscreenJoypadController joyPad;
    public Transform joypadTutorial;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


        if (freezeTime > 0)
        {
            freezeTime -= Time.deltaTime;

            // Uses less than zero, so a countdown that lands exactly on 0 skips the prompt but
            // still accepts taps.
            if (freezeTime < 0)
            {
                freezeTime = 0f;
                welcomeText.text += "\n\nTAP TO BEGIN!";
                welcomeText.Commit();
            }
        }
        else
        {
            if (TouchManager.TapCount > 0)
            {
                tutorial.tutorialPhase = TutorialController.TutorialPhase.Movement;
                // Destroy takes effect after this frame, so the setup below still runs.
                Destroy(gameObject);

                Transform hlThumbStick = Instantiate(joypadTutorial) as Transform;
                hlThumbStick.parent = joyPad.transform.parent;
                hlThumbStick.transform.localPosition = new Vector3(-140, 70, 0);
                hlThumbStick.GetComponent<HighlightThumbStick>().thumbstickSprite = joyPad.GetComponentInChildren<tk2dSprite>();
                hlThumbStick.GetComponent<HighlightThumbStick>().thumbStick = joyPad;
                GameObject.Find("Tutorial").GetComponent<TutorialController>().thumbstickTutorial = hlThumbStick.GetComponent<HighlightThumbStick>();

            }
        }
    }
}
