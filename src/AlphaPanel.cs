/*
 * Wraps the attached UIPanel's alpha and clamps any value written to it into 0 to 1.
 */
using UnityEngine;

public class AlphaPanel : MonoBehaviour
{
	private UIPanel panel;

	public float alpha
	{
		get
		{
			return panel.alpha;
		}
		set
		{
			panel.alpha = Mathf.Clamp01(value);
		}
	}

	private void Awake()
	{
		panel = GetComponent<UIPanel>();
	}
}
