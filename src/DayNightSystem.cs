using UnityEngine;
using System;

[Serializable, ExecuteInEditMode]
public class DayNightSystem : MonoBehaviour
{
	public DayNightItem[] dayNightMaterials;
	public UnityEngine.Light dayLight;
	public UnityEngine.Light nightLight;
	private static DayNightSystem _this;
	public virtual void Awake()
	{
		DayNightSystem._this = this;
	}
	private static bool isDay = true;
	public static void  SwitchToNight()
	{
		DayNightItem ua;
		foreach (DayNightItem item in _this.dayNightMaterials)
		{
			ua = item;
			ua.material.mainTexture = ua.nightTexture;
		}
		_this.dayLight.gameObject.SetActive(false);
		_this.nightLight.gameObject.SetActive(true);
		DayNightSystem.isDay = false;
	}
	public static void  SwitchToDay()
	{
		DayNightItem ua;
		foreach (DayNightItem item in _this.dayNightMaterials)
		{
			ua = item;
			ua.material.mainTexture = ua.dayTexture;
		}
		_this.dayLight.gameObject.SetActive(true);
		_this.nightLight.gameObject.SetActive(false);
		DayNightSystem.isDay = true;
	}
}
