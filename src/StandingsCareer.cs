/*
 * Writes the career standings for the running cup into paired name and points labels, one row per
 * profile from checkPlace, with the player's row color-tagged, then numbers each profile's place
 * in Places order.
 */
using UnityEngine;
using System.Collections.Generic;

public class StandingsCareer : MonoBehaviour
{
    public UILabel title;

    public UILabel[] labels;
    public UILabel[] labelsPts;
    
    public void showTable()
    {

        if (MenuModel.Instance.career.CareerStarted)
        {
            title.text = MenuModel.Instance.career.getCurrentCup().labelName;

            List<ProfileModel> list = MenuModel.Instance.profiles.checkPlace();

            for (int i = 0; i < list.Count; i++)
            {
                // Labels are reset first because text is appended below; labels and labelsPts need
                // a slot for each profile.
                string text = string.Empty;
                labels[i].text = text;
                labelsPts[i].text = text;

                if (list[i].profileName == MenuModel.Instance.profiles.player.profileName)
                {
                    text = "[f8f069]";
                    labels[i].text = text;
                    labelsPts[i].text = text;
                }

                labels[i].text += (i + 1).ToString() + ". " + (list[i].profileName);
                labelsPts[i].text += list[i].CareerPoints.ToString();
            }

            int index = 1;
            foreach (ProfileModel model in MenuModel.Instance.profiles.Places)
            {
                model.place = index++;
            }

        }
    }

    
}
