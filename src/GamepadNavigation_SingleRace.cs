/*
 * Single-race section whose difficulty row shows only the button at MenuModel's diffIndex. In that
 * row, horizontal input is ignored, and clicks and first-button lookups use the diffIndex button.
 * Other rows use the base behaviour.
 */
using UnityEngine;

public class GamepadNavigation_SingleRace : GamepadNavigation 
{
    [SerializeField] private GamepadNavigationSubsection difficultySubsection;

    private void Awake()
    {
        sectionType = GamepadNavigation.Section.SINGLE_RACE;
    }

    private void OnEnable()
    {
        // On each enable, all difficulty buttons are hidden and only the saved one is shown.
        // diffIndex must be a valid index into the row.
        DisableAllDifficultyButtons();
        difficultySubsection.Buttons[MenuModel.Instance.single.diffIndex].SetActive(true);
    }

    private void DisableAllDifficultyButtons()
    {
        foreach (GameObject button in difficultySubsection.Buttons)
        {
            button.SetActive(false);
        }
    }

    protected override void PerformClickOnSelectedButton(GameObject forcedButton = null)
    {
        if (focusedSubsection == difficultySubsection)
        {
            // The difficulty row always clicks its visible button. Other rows pass null to the
            // base click.
            base.PerformClickOnSelectedButton(difficultySubsection.Buttons[MenuModel.Instance.single.diffIndex]);
        }
        else
        {
            base.PerformClickOnSelectedButton(null);
        }
    }

    protected override void UpdateDpadHorizontal()
    {
        if (focusedSubsection != difficultySubsection)
        {
            base.UpdateDpadHorizontal();
        }
    }

    /// <summary>
    /// startingIndex is ignored. The difficulty row returns its diffIndex button, and every other
    /// row returns its first button.
    /// </summary>
    protected override GameObject GetFirstAvailableButton(int startingIndex = 0)
    {
        if (focusedSubsection == difficultySubsection)
        {
            return focusedSubsection.Buttons[MenuModel.Instance.single.diffIndex];
        }

        return focusedSubsection.Buttons[0];
    }
}
