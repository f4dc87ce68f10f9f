using UnityEngine;

public enum DestructableType {
	Ship
}

/// <summary>
/// What weapons can aim at and damage.
/// </summary>
public interface IDestructable {
	Transform getTransform();
	DestructableType getType();
	void changeEnergy(int energy, float vibrationStrength, float vibrationDuration = 0, bool ignoreDifficulty = false);
	int getCurrentEnergy();
	void setAimed(bool aimed);
	void setAimedByPlayer(bool aimed);
}
