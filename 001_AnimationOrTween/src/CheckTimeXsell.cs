using UnityEngine;
using System;

/// <summary>
/// Same schedule as CheckTime6W but under its own "Xsell" keys, and it activates ReminderGameObject
/// instead of calling the overlay, so the two timers run independently.
/// </summary>
public class CheckTimeXsell : MonoBehaviour {
	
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
		// A missing field resets the target to now, so the reminder shows on that launch; a real
		// zero hour, minute or second is kept.
		if(!PlayerPrefs.HasKey("Xsell Time Stamp Hour") || !PlayerPrefs.HasKey("Xsell Time Stamp Minute") || !PlayerPrefs.HasKey("Xsell Time Stamp Seconds") ||
			PlayerPrefs.GetInt("Xsell Date Stamp Day") == 0 || PlayerPrefs.GetInt("Xsell Date Stamp Month") == 0 || PlayerPrefs.GetInt("Xsell Date Stamp Year") == 0)
		{
			Debug.Log("Setting timestamp");
			
			PlayerPrefs.SetInt("Xsell Time Stamp Seconds", DateTime.Now.Second);			
			PlayerPrefs.SetInt("Xsell Time Stamp Minute", DateTime.Now.Minute);			
			PlayerPrefs.SetInt("Xsell Time Stamp Hour", DateTime.Now.Hour);
			
			PlayerPrefs.SetInt("Xsell Date Stamp Day", DateTime.Now.Day);
			PlayerPrefs.SetInt("Xsell Date Stamp Month", DateTime.Now.Month);
			PlayerPrefs.SetInt("Xsell Date Stamp Year", DateTime.Now.Year);
			
			proxyTime = DateTime.Now;
		}
		savedSeconds = PlayerPrefs.GetInt("Xsell Time Stamp Seconds");	
		savedHour = PlayerPrefs.GetInt("Xsell Time Stamp Hour");
		savedMinutes = PlayerPrefs.GetInt("Xsell Time Stamp Minute");
		
		savedDay = PlayerPrefs.GetInt("Xsell Date Stamp Day");
		savedMonth = PlayerPrefs.GetInt("Xsell Date Stamp Month");
		savedYear = PlayerPrefs.GetInt("Xsell Date Stamp Year");
		
		// Throws if the six stored ints do not form a valid date, e.g. after a partially written
		// save.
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
		// Only one reminder is raised however long the app was closed, since the next target is
		// measured from now.
		if(DateTime.Now >= proxyTime)
		{
			ReminderGameObject.SetActiveRecursively(true);
			// Durations of 0 hour and 0 minute reactivate the reminder every frame.
			proxyTime = DateTime.Now.AddHours(durationCheckHour);
			proxyTime = proxyTime.AddMinutes(durationCheckMin);


			// Keeps the next reminder time between sessions; keys must match those read in Start.
			PlayerPrefs.SetInt("Xsell Time Stamp Seconds", proxyTime.Second);						
			PlayerPrefs.SetInt("Xsell Time Stamp Hour", proxyTime.Hour);			
			PlayerPrefs.SetInt("Xsell Time Stamp Minute", proxyTime.Minute);			
			PlayerPrefs.SetInt("Xsell Date Stamp Day", proxyTime.Day);
			PlayerPrefs.SetInt("Xsell Date Stamp Month", proxyTime.Month);
			PlayerPrefs.SetInt("Xsell Date Stamp Year", proxyTime.Year);
			
			savedSeconds = PlayerPrefs.GetInt("Xsell Time Stamp Seconds");	
			savedHour = PlayerPrefs.GetInt("Xsell Time Stamp Hour");
			savedMinutes = PlayerPrefs.GetInt("Xsell Time Stamp Minute");
			
			savedDay = PlayerPrefs.GetInt("Xsell Date Stamp Day");
			savedMonth = PlayerPrefs.GetInt("Xsell Date Stamp Month");
			savedYear = PlayerPrefs.GetInt("Xsell Date Stamp Year");
			
			checkTimeLabel.text = "Target-"+proxyTime.ToString();
			timeToCheck = proxyTime.ToString();
		}
	}
}
