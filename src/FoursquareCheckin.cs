using System;
using System.Collections;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Asks the check-in service for the player's newest check-in and, when it is at a library within
/// the "foursquaredist" setting (metres) of the device, registers it with CheckFoursquare.
/// The service's address comes from the FOURSQUARE_URL environment variable (http:// or file://);
/// it answers {"checkins":[{"createdAt":seconds,"venue":{"name":"..","category":"..","lat":..,"lng":..}}]}.
/// </summary>
public class FoursquareCheckin : MonoBehaviour {
	private bool checking;

	public void CheckFoursquare() {
		string url = Environment.GetEnvironmentVariable("FOURSQUARE_URL");
		if (string.IsNullOrEmpty(url)) {
			Debug.Log("Check-in service: FOURSQUARE_URL is not set");
			return;
		}
		// One request at a time; a poll during a request is dropped.
		if (!checking) {
			StartCoroutine(FetchCheckins(url));
		}
	}

	private IEnumerator FetchCheckins(string url) {
		checking = true;
		WWW www = new WWW(url);
		yield return www;
		checking = false;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log("Check-in service: " + www.error);
			yield break;
		}

		// The newest check-in is the one with the latest createdAt.
		JsonElement venue = default(JsonElement);
		long newest = long.MinValue;
		using (JsonDocument doc = JsonDocument.Parse(www.text)) {
			foreach (JsonElement checkin in doc.RootElement.GetProperty("checkins").EnumerateArray()) {
				long created = checkin.GetProperty("createdAt").GetInt64();
				if (created > newest) {
					newest = created;
					venue = checkin.GetProperty("venue").Clone();
				}
			}
		}
		if (newest == long.MinValue || venue.GetProperty("category").GetString().IndexOf("library", StringComparison.OrdinalIgnoreCase) < 0) {
			yield break;
		}

		// OptionsMenuScript keeps the distance in metres, 1000 until changed.
		double meters = Haversine(Input.location.lastData.latitude, Input.location.lastData.longitude, venue.GetProperty("lat").GetDouble(), venue.GetProperty("lng").GetDouble());
		if (meters <= PlayerPrefs.GetInt("foursquaredist", 1000)) {
			GetComponent<CheckFoursquare>().RegisterCheckin(venue.GetProperty("name").GetString());
		}
	}

	// Great-circle distance in metres between two latitude/longitude points in degrees.
	private static double Haversine(double lat1, double lng1, double lat2, double lng2) {
		double rad = Math.PI / 180;
		double dLat = (lat2 - lat1) * rad, dLng = (lng2 - lng1) * rad;
		double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
		return 2 * 6371000 * Math.Asin(Math.Sqrt(a));
	}
}
