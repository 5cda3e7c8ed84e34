// Stand-in for the Google Mobile Ads plugin's AdRequest and its Builder: keeps what the game sets on a request.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		readonly List<string> testDevices = new List<string>();
		readonly List<string> keywords = new List<string>();
		readonly Dictionary<string, string> extras = new Dictionary<string, string>();
		Gender? gender;
		DateTime? birthday;
		bool? childDirected;

		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public Builder AddTestDevice(string deviceId) { request.testDevices.Add(deviceId); return this; }
			public Builder AddKeyword(string keyword) { request.keywords.Add(keyword); return this; }
			public Builder SetGender(Gender gender) { request.gender = gender; return this; }
			public Builder SetBirthday(DateTime birthday) { request.birthday = birthday; return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { request.childDirected = tag; return this; }
			public Builder AddExtra(string key, string value) { request.extras[key] = value; return this; }
			public AdRequest Build() { return request; }
		}
	}
}
