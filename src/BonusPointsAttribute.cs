/*
 * Keeps a ship's bonus point total; addPoints adds to it and shows the new total on the HUD when
 * the ship has one.
 */
using UnityEngine;

public class BonusPointsAttribute : IAttribute{
    public int bonusPoints = 0;

    public void setBonusPoints( int points )
    {
        bonusPoints = points;
    }

    public int getBonusPoints()
    {
        return bonusPoints;
    }

    public void addPoints(int points)
    {
        setBonusPoints(getBonusPoints() + points);

        if (ship.HUD != null)
        {
            ship.HUD.setPoints(getBonusPoints());
        }
    }
}
