/*
 * Plays an intro on this object's own camera. Start plays the clips named in animations one after
 * another, waiting for each to stop. Any key, or a call to skipAnimation, forwards OnClick to
 * skipButton. endAnimation runs only once: it reparents this object under the player's ship
 * viewer, plays the sound at soundIndex and runs lastAnimations in order. When those are done, the
 * main camera is switched back on.
 */
using UnityEngine;
using System.Collections;

public class Watermark : MonoBehaviour
{
    public GameObject skipButton;
    public string[] animations;
    public string[] lastAnimations;
    public int soundIndex = 0;

    private int animationIndex = 0;
    private int lastAnimationIndex = 0;
    private bool animationEnded = false;
    private bool skipped = false;

    private void Start()
    {
        // This object's camera is turned on and the main camera off for the intro. playLastAnimation
        // swaps them back in the opposite order.
        camera.GetComponent<CameraControl>().setupCamera(true);
        CameraControl.mainCamera.GetComponent<CameraControl>().setupCamera(false);
        playAnimation();
    }

    public void playWatermarkSound()
    {
        playSound(soundIndex);
    }

    public void skipAnimation()
    {
        skipButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        skipped = true;
    }

    public void endAnimation()
    {
        if (!animationEnded)
        {
            animationEnded = true;
            transform.parent = Race.Instance.Player.shipViewer;
            playWatermarkSound();
            playLastAnimation();
        }
    }

    private void Update()
    {
        // skipped is set by the first skip and by the last-animation phase, after which keys no
        // longer resend OnClick.
        if (Input.anyKey && !skipped)
            skipAnimation();
    }

    private void playSound(int index)
    {
        MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[index]);
    }

    private void playAnimation()
    {
        // When no clips remain, skipAnimation sends OnClick to the skip button.
        if (animations.Length > animationIndex)
        {
            animation.Play(animations[animationIndex]);
            animationIndex++;
            StartCoroutine(waitForAnimation());
        }
        else skipAnimation();
    }

    private IEnumerator waitForAnimation()
    {
        while (animation.isPlaying)
            yield return null;
        // Once endAnimation has run, the first sequence stops advancing so it does not compete
        // with the last animations.
        if (!animationEnded) playAnimation();
    }

    private void playLastAnimation()
    {
        if (lastAnimations.Length > lastAnimationIndex)
        {
            animation.Play(lastAnimations[lastAnimationIndex]);
            lastAnimationIndex++;
            StartCoroutine(waitForLastAnimation());
        }
        else
        {
            CameraControl.mainCamera.GetComponent<CameraControl>().setupCamera(true);
            camera.GetComponent<CameraControl>().setupCamera(false);
        }
    }

    private IEnumerator waitForLastAnimation()
    {
        skipped = true;
        while (animation.isPlaying)
            yield return null;
        playLastAnimation();
    }
}
