using System;

// Works out when the next scheduled online event fills the servers, in the player's local time
public class OnlineServerFullTimesMessage
{
	public const int HoursBetweenServerFullTimes = 24;

	// The events start at this hour (UTC) every HoursBetweenServerFullTimes hours
	const int firstServerFullHourUTC = 20;
	const int numberOfServerFullTimesToGenerate = 8;

	public DateTime[] serverFullTimesInUTC = new DateTime[0];
	public TimeSpan timeUntilServersWillBeFull;
	public string timeSeversWillBeFullLocalString = "";

	public void GenerateServerFullTimesInUTCArray()
	{
		DateTime now = DateTime.UtcNow;
		DateTime firstTime = new DateTime(now.Year, now.Month, now.Day, firstServerFullHourUTC, 0, 0, DateTimeKind.Utc);
		if (firstTime > now)
		{
			firstTime = firstTime.AddHours(-HoursBetweenServerFullTimes);
		}

		serverFullTimesInUTC = new DateTime[numberOfServerFullTimesToGenerate];
		for (int i = 0; i < serverFullTimesInUTC.Length; i++)
		{
			serverFullTimesInUTC[i] = firstTime.AddHours(i * HoursBetweenServerFullTimes);
		}
	}

	public void DetermineLocalTimeWhenServersWillBeFull()
	{
		DateTime now = DateTime.UtcNow;
		if (serverFullTimesInUTC.Length == 0 || serverFullTimesInUTC[serverFullTimesInUTC.Length - 1] <= now)
		{
			GenerateServerFullTimesInUTCArray();
		}

		foreach (DateTime serverFullTime in serverFullTimesInUTC)
		{
			if (serverFullTime > now)
			{
				TimeSpan timeUntil = serverFullTime - now;
				timeUntilServersWillBeFull = new TimeSpan(timeUntil.Days, timeUntil.Hours, timeUntil.Minutes, timeUntil.Seconds);
				timeSeversWillBeFullLocalString = serverFullTime.ToLocalTime().ToString("dddd HH:mm");
				return;
			}
		}
	}
}
