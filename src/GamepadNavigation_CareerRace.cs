/*
 * Career race section. It gates clicks in the cups group through the career garage, and it starts
 * focus on the cup that the career model marks as current.
 */
using UnityEngine;

public class GamepadNavigation_CareerRace : GamepadNavigation
{
    #region Inspector properties

    [SerializeField]
    private CareerGarage careerGarage;

    [SerializeField]
    private GamepadNavigationSubsection cupsSubsection;

    #endregion

    private void Awake()
    {
        sectionType = Section.CAREER_RACE;
    }

	protected override void PerformClickOnSelectedButton(GameObject forcedButton = null)
    {
        bool clickable = true;
        // The garage is only consulted for the cups group. Clicks in any other group pass straight
        // to the base click.
        if (focusedSubsection != null && focusedSubsection == cupsSubsection && careerGarage != null)
        {
            // A forced button takes priority over the focused one, so the check judges the button
            // that will actually be clicked.
            GameObject button = forcedButton == null ? focusedSubsection.FocusedButton : forcedButton;

            clickable = careerGarage.CheckIfCanBeClicked(button);
        }

        if (focusedSubsection != cupsSubsection || (focusedSubsection == cupsSubsection && clickable))
        {
            base.PerformClickOnSelectedButton(forcedButton);
        }
    }

    /// <summary>
    /// Matches each button's cup view name against the current cup's name and returns the first
    /// match. If there is no garage, no current cup or no match, it falls back to the first button,
    /// so the focused subsection needs at least one button.
    /// </summary>
    protected override GameObject GetFirstAvailableButton(int startingIndex = 0)
    {
        if (careerGarage != null)
        {
            CupModel model = MenuModel.Instance.career.getCurrentCup();
            if (model != null)
            {
                foreach (GameObject button in focusedSubsection.Buttons)
                {
                    CareerGarage.CupView cupView = careerGarage.GetMatchedCupView(button);

                    if (cupView != null)
                    {
                        if (cupView.dataCupName == model.name)
                        {
                            return button;
                        }
                    }
                }
            }
        }

        return focusedSubsection.Buttons[0];
    }
}
