/*
 * Draws the career cup list from the career model and turns a cup pick into loading that cup.
 * Start runs checkCareerCups once, which caches each view's two tweens, sets its stars and lock,
 * and pre-checks the cup already under way; OnEnable redraws stars and locks after that. A checked
 * cup is resolved by checkSelectedCup: the running cup only replays its tweens, with no career
 * under way the cup loads, and any other cup goes through checkButtonClick. Switching away from a
 * running cup parks the view in pendingSubview and opens a popup whose confirm loads it and whose
 * deny re-checks the running cup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CareerGarage : MonoBehaviour, IExecution
{

    public PopupDialog popup;

    [Serializable]
    public class CupView
    {
        public string dataCupName;

        public UICheckbox selectBox;
        public UISprite locked;
        public UISprite[] stars;

        protected UIButtonTween tweenIn;
        protected UIButtonTween tweenOut;

        /// <summary>
        /// Hides every star, then for a passed cup shows only the sprite at Stars minus one, so 2
        /// stars lights stars[1]; a Stars value outside 1 to 3 leaves all of them hidden.
        /// </summary>
        public void setStars()
        {
            CupModel model = MenuModel.Instance.career.getCupModelByName(this.dataCupName);

            foreach (UISprite star in stars)
            {
                star.gameObject.SetActiveRecursively(false);
            }

            if (model.Passed)
            {
                if (model.Stars == 1)
                {
                    stars[0].gameObject.SetActiveRecursively(true);
                }
                else if (model.Stars == 2)
                {
                    stars[1].gameObject.SetActiveRecursively(true);
                }
                else if (model.Stars == 3)
                {
                    stars[2].gameObject.SetActiveRecursively(true);
                }
            }
        }

        /// <summary>
        /// Caches the checkbox's tweens by group, 0 as TweenIn and 1 as TweenOut; TweenIn and
        /// TweenOut stay null until this has run.
        /// </summary>
        public void tweenHelper()
        {
            UIButtonTween[] buttons = selectBox.GetComponents<UIButtonTween>();

            foreach (UIButtonTween tween in buttons)
            {
                if (tween.tweenGroup == 0)
                {
                    tweenIn = tween;
                }
                if (tween.tweenGroup == 1)
                {
                    tweenOut = tween;
                }
            }
        }

        public UIButtonTween TweenIn
        {
            get { return tweenIn; }
        }

        public UIButtonTween TweenOut
        {
            get { return tweenOut; }
        }

    }

    /// <summary>
    /// View waiting for the popup's answer; confirm reads it.
    /// </summary>
    private CupView pendingSubview;

    public List<CupView> subviews = new List<CupView>();

    void Start()
    {
        checkCareerCups();
    }

    /// <summary>
    /// Redraws the locks and stars each time the list shows, as a cup may have been won since.
    /// </summary>
    private void OnEnable()
    {
        foreach (CupView subview in subviews)
        {
            subview.setStars();
            if (subview.locked != null)
            {
                subview.locked.gameObject.SetActiveRecursively(!MenuModel.Instance.career.getCupModelByName(subview.dataCupName).Unlocked);
            }
        }
    }

    public bool CheckIfCanBeClicked(GameObject cup)
	{
        // Finds the view by its checkbox object and allows the click only when its cup is
        // unlocked.
        CupView view = subviews.Find(c => c.selectBox.gameObject == cup);
        if ( MenuModel.Instance.career.getCupModelByName(view.dataCupName).Unlocked )
        {
            return true;
        }
        return false;
    }

    public CupView GetMatchedCupView(GameObject button)
    {
        return subviews.Find(c => c.selectBox.gameObject == button);
    }

    public void checkCareerCups()
    {
        foreach (CupView subview in this.subviews)
        {
            subview.tweenHelper();
            subview.setStars();

			if ( MenuModel.Instance.career.getCupModelByName(subview.dataCupName).Unlocked ) 
			{
				
				if(subview.locked != null)
				{
					subview.locked.gameObject.SetActiveRecursively(false);
				}
				
				if ( MenuModel.Instance.career.CareerStarted && MenuModel.Instance.career.getCurrentCup().name == subview.dataCupName) 
				{
					// The current cup starts checked; its tweens play, and its tag moves navigation to
					// its panel, right away only in career mode.
					subview.selectBox.startsChecked = true;
                    UICheckbox.current = subview.selectBox;

                    if (MenuModel.Instance.MenuMode == MenuModel.CAREER_MODE)
                    {
                        subview.TweenIn.Play(true);
                        subview.TweenOut.Play(true);
                        subview.selectBox.GetComponent<GamepadNavigationSection>().OnClick();
                    }
				}
			}
			else
			{
                // A locked cup gets its lock sprite shown if it is hidden.
                if (subview.locked != null)
                {
                    if(!subview.locked.gameObject.active) {
				        subview.locked.gameObject.SetActiveRecursively( true );	
                    }
				}
			}
        }
    }

    /// <summary>
    /// Acts on each checked cup: with a career running, the current cup replays its tweens and any
    /// other cup goes to checkButtonClick; with none running, the cup loads directly.
    /// </summary>
    public void checkSelectedCup()
    {
        foreach (CupView subview in this.subviews)
        {
            if (subview.selectBox.isChecked)
            {
                if (MenuModel.Instance.career.CareerStarted )
                {
                    if (MenuModel.Instance.career.getCurrentCup().name == subview.dataCupName)
                    {
                        Debug.Log("KONTYNUUJ");
                        subview.TweenIn.Play(true);
                        subview.TweenOut.Play(true);
                    }
                    else
                    {
                        Debug.Log("PRZERWAC?");
                        checkButtonClick(subview);
                    }
                }
                else
                {
                    Debug.Log("NOWY");
                    loadCup(subview);
                }
            }
        }
    }

    /// <summary>
    /// Loads the cup into the career model and plays both tweens, which need tweenHelper to have
    /// run first.
    /// </summary>
    private void loadCup(CupView cup)
    {
        MenuModel.Instance.career.loadCup(cup.dataCupName);
        cup.TweenIn.Play(true);
        cup.TweenOut.Play(true);
    }

    /// <summary>
    /// Asks before switching away from a running cup; otherwise loads the picked cup directly.
    /// </summary>
    public void checkButtonClick(CupView subview)
    {
        if (MenuModel.Instance.career.CareerStarted && MenuModel.Instance.career.getCurrentCup().name != subview.dataCupName)
        {
            pendingSubview = subview;
            popup.text.text = "YOU WILL LOSE YOUR PROGRESS IN A DIFFERENT LEAGUE.\nCONTINUE?";
            showPopup();
        }
        else
        {
            loadCup(subview);
        }
    }

    /// <summary>
    /// Polls every 0.1 seconds of scaled time until no other PopupDialog is open, then makes this
    /// the popup's Executive so its answer calls confirm or deny here, and shows it.
    /// </summary>
    private IEnumerator showing()
    {
        bool shown = false;
        while (!shown)
        {
            if (!PopupDialog.isPopup)
            {
                shown = true;
                this.popup.Executive = this;
                this.popup.gameObject.SetActiveRecursively(true);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void showPopup()
    {
        StartCoroutine(showing());
    }

    public void confirm()
    {
        MenuModel.Instance.career.loadCup(pendingSubview.dataCupName);

        loadCup(pendingSubview);
    }

    /// <summary>
    /// On refusal, re-checks the checkbox of the cup still under way through its Set message,
    /// undoing the new pick.
    /// </summary>
    public void deny()
    {
        foreach (CupView subview in this.subviews)
        {
            if (MenuModel.Instance.career.getCurrentCup().name == subview.dataCupName )
            {
                UICheckbox.current = subview.selectBox;
                subview.selectBox.SendMessage("Set", true);
            }
        }
    }

    public PopupDialog Popup
    {
        get { return popup; }
        set { popup = value; }
    }
}
