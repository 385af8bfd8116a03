using UnityEngine;
using System;


/// <summary>
/// Shows the cross-sell overlay whenever the saved target time is reached, then schedules the next
/// one durationCheckHour hours plus durationCheckMin minutes later.
/// </summary>
public class CheckTime6W : MonoBehaviour 
{
	public  GUIText currentTimeLabel; // Label to display time.
	public  GUIText checkTimeLabel; // Label to display time, like checks.
	public  int durationCheckMin; // Minute in duration.
	public  int durationCheckHour; // Hour in duration.
	
	private int currentSeconds; // Current second.
	private int currentMinutes; // Current minute.
	private int currentHour; // Current hour.
	private int currentDay; // Current day.
	private int currentMonth; // Current month.
	private int currentYear; // Current year.
	
	private int savedSeconds;
	private int savedMinutes;
	private int savedHour;
	private int savedDay;
	private int savedMonth;
	private int savedYear;
	
	private bool DayChange; // Boolean to indicate new day started.
	private bool HourChange; // Boolean to indicate new hour started.
	public  String currentTime; // Temporary memory for time string.
	public  String timeToCheck; // Temporary memory for time string to check.
	
	
	public  DateTime proxyTime; // Temporary memory for time.
	public  DateTime checkingTime; // Temporary memory for time to check.
	public GameObject ReminderGameObject;
	
	void Start()
	{
		// A missing key reads 0. A day, month or year is never 0, but an hour, minute or second
		// may be, so for those the key itself is looked up.
		if(!PlayerPrefs.HasKey("Time Stamp Hour") || !PlayerPrefs.HasKey("Time Stamp Minute") || !PlayerPrefs.HasKey("Time Stamp Seconds") ||
			PlayerPrefs.GetInt("Date Stamp Day") == 0 || PlayerPrefs.GetInt("Date Stamp Month") == 0 || PlayerPrefs.GetInt("Date Stamp Year") == 0)
		{
			Debug.Log("Setting timestamp");
			
			PlayerPrefs.SetInt("Time Stamp Seconds", DateTime.Now.Second);			
			PlayerPrefs.SetInt("Time Stamp Minute", DateTime.Now.Minute);			
			PlayerPrefs.SetInt("Time Stamp Hour", DateTime.Now.Hour);
			
			PlayerPrefs.SetInt("Date Stamp Day", DateTime.Now.Day);
			PlayerPrefs.SetInt("Date Stamp Month", DateTime.Now.Month);
			PlayerPrefs.SetInt("Date Stamp Year", DateTime.Now.Year);
			
			proxyTime = DateTime.Now;
		}
		savedSeconds = PlayerPrefs.GetInt("Time Stamp Seconds");	
		savedHour = PlayerPrefs.GetInt("Time Stamp Hour");
		savedMinutes = PlayerPrefs.GetInt("Time Stamp Minute");
		
		savedDay = PlayerPrefs.GetInt("Date Stamp Day");
		savedMonth = PlayerPrefs.GetInt("Date Stamp Month");
		savedYear = PlayerPrefs.GetInt("Date Stamp Year");
		
		// The stored target time is rebuilt from six separate ints, so any stored value out of
		// range makes this constructor throw.
		proxyTime = new DateTime(savedYear, savedMonth, savedDay, savedHour, savedMinutes, savedSeconds);
		checkTimeLabel.text = "Target-"+proxyTime.ToString();
		timeToCheck = proxyTime.ToString();
	}
	
	void Update () 
	{

		currentTime = DateTime.Now.ToString();
		currentSeconds = DateTime.Now.Second;
		currentMinutes = DateTime.Now.Minute;
		currentHour = DateTime.Now.Hour;
		currentDay = DateTime.Now.Day;
		currentMonth = DateTime.Now.Month;
		currentYear = DateTime.Now.Year;


		currentTimeLabel.text = "Current:"+currentTime;
		// Once reached, the next target counts from now rather than from the old target, so missed
		// intervals while closed give one showing, not several.
		if(DateTime.Now >= proxyTime)
		{
            SWavesUnity.Instance.ShowCrossSellOverlay();
			// With both durations 0 the target is always now, and the overlay is asked for again
			// on every frame.
			proxyTime = DateTime.Now.AddHours(durationCheckHour);
			proxyTime = proxyTime.AddMinutes(durationCheckMin);


			// The new target is stored field by field so it survives restarts; an interrupted
			// write can leave a mix of old and new fields.
			PlayerPrefs.SetInt("Time Stamp Seconds", proxyTime.Second);						
			PlayerPrefs.SetInt("Time Stamp Hour", proxyTime.Hour);			
			PlayerPrefs.SetInt("Time Stamp Minute", proxyTime.Minute);			
			PlayerPrefs.SetInt("Date Stamp Day", proxyTime.Day);
			PlayerPrefs.SetInt("Date Stamp Month", proxyTime.Month);
			PlayerPrefs.SetInt("Date Stamp Year", proxyTime.Year);
			
			savedSeconds = PlayerPrefs.GetInt("Time Stamp Seconds");	
			savedHour = PlayerPrefs.GetInt("Time Stamp Hour");
			savedMinutes = PlayerPrefs.GetInt("Time Stamp Minute");
			
			savedDay = PlayerPrefs.GetInt("Date Stamp Day");
			savedMonth = PlayerPrefs.GetInt("Date Stamp Month");
			savedYear = PlayerPrefs.GetInt("Date Stamp Year");
			
			checkTimeLabel.text = "Target-"+proxyTime.ToString();
			timeToCheck = proxyTime.ToString();
		}
	}
}
