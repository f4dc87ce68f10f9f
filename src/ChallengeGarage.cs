/*
 * Panel that holds seven button references for the inspector and adds no behaviour of its own.
 */
using UnityEngine;

public class ChallengeGarage : APanelGarage
{
	public MyButtonNGUI beijing;
	public MyButtonNGUI berlin;
	public MyButtonNGUI brussels02;
	public MyButtonNGUI brussels06;
	public MyButtonNGUI katowice;
	public MyButtonNGUI manchester;
	public MyButtonNGUI newyork;
}
