/*
 * Pairs a lap row's name label and time label.
 */
using UnityEngine;

public class TimeLapView : MonoBehaviour
{
    public UILabel lapLabel;
    public UILabel bestLapValue;
}
