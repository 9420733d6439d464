/*
 * Swaps the main texture of each listed material and toggles a day and a night light, through
 * static calls that act on whichever instance ran Awake last.
 */
using UnityEngine;
using System;

[Serializable, ExecuteInEditMode]
public class DayNightSystem : MonoBehaviour
{
	public DayNightItem[] dayNightMaterials;
	public Light dayLight;
	public Light nightLight;
	/// <summary>
	/// Set in Awake; the static switches throw if no instance has awoken yet.
	/// </summary>
	private static DayNightSystem _this;
	public virtual void Awake()
	{
		_this = this;
	}
	private static bool isDay = true;
	public static void  SwitchToNight()
	{
		foreach (DayNightItem item in _this.dayNightMaterials)
		{
			item.material.mainTexture = item.nightTexture;
		}
		_this.dayLight.gameObject.SetActive(false);
		_this.nightLight.gameObject.SetActive(true);
		isDay = false;
	}
	public static void  SwitchToDay()
	{
		foreach (DayNightItem item in _this.dayNightMaterials)
		{
			item.material.mainTexture = item.dayTexture;
		}
		_this.dayLight.gameObject.SetActive(true);
		_this.nightLight.gameObject.SetActive(false);
		isDay = true;
	}
}
