using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;
using Array = UnityScript.Lang.Array;

public class HelpersTests
{
	[Fact]
	public void EncryptionRoundTripsAndRefusesAWrongPassword()
	{
		string cipher = Encryption.EncryptString("silver=250", "password", "salt");
		Assert.NotEqual("silver=250", cipher);
		Assert.Equal("silver=250", Encryption.DecryptString(cipher, "password", "salt"));
		Assert.ThrowsAny<CryptographicException>(() => Encryption.DecryptString(cipher, "wrong", "salt"));
	}

	[Fact]
	public void Md5SumIsLowerCaseHexOfTheText()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Hash.Md5Sum("abc"));
	}

	[Fact]
	public void StatTiersAreTwentyPointsWide()
	{
		StatValueConverter converter = new StatValueConverter();
		Assert.Equal(0, converter.GetTierFromValue(19.9f));
		Assert.Equal(2, converter.GetTierFromValue(45));
		Assert.Equal(4, converter.GetTierFromValue(100));
		Assert.Equal(60, converter.GetValueFromDescription("High"));
		Assert.Equal("High", converter.GetDescription(converter.GetTierFromValue(60)));
		Assert.Equal(4, converter.GetTierFromValue(converter.GetValueFromDescription("Very High")));
	}

	[Fact]
	public void XPRaisesALevelEveryHundredAndFirstTimeRewardsComeOnce()
	{
		Engine.Reset();
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "helpers-" + Path.GetRandomFileName());
		// The pet's loaded record, as garsadex holds it after reading its table: every stat 0.
		garsadex pet = (garsadex)new GameObject("Garsadex").AddComponent(typeof(garsadex));
		Array record = new Array();
		for (int i = 0; i < 20; i++)
			record.Push(0);
		typeof(garsadex).GetField("garsadexStats", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pet, record);

		XPHelper xp = (XPHelper)new GameObject("XPHelper").AddComponent(typeof(XPHelper));
		xp.SetCurrentXP(90);
		Assert.Equal(1, xp.GetCurrentLevel());
		xp.AddXP(30);
		Assert.Equal(2, xp.GetCurrentLevel());
		Assert.Equal(120f, pet.Get(stats.xp));
		Assert.Equal(20f, pet.Get(stats.xp_part));

		xp.AddXPFirstTimeOnly("HasReadABook", 10);
		xp.AddXPFirstTimeOnly("HasReadABook", 10);
		Assert.Equal(130f, xp.GetCurrentXP());

		// A later run reads the given reward back from the saved PlayerPrefs.
		Engine.Reset();
		xp = (XPHelper)new GameObject("XPHelper").AddComponent(typeof(XPHelper));
		xp.SetCurrentXP(130);
		xp.AddXPFirstTimeOnly("HasReadABook", 10);
		Assert.Equal(130f, xp.GetCurrentXP());
	}
}
