/*
 * Checks the helper classes. These are string encryption with a password and salt, the MD5 digest
 * format, the stat tier converter, and the first-time XP reward, which must stay given after a
 * quit and a restart on the same data folder.
 */
using System.Security.Cryptography;
using Xunit;

public class HelpersTests
{
	[Fact]
	public void EncryptionRoundTripsAndRefusesAWrongPassword()
	{
		string cipher = Encryption.EncryptString("silver=250", "password", "salt");
		Assert.NotEqual("silver=250", cipher);
		Assert.Equal("silver=250", Encryption.DecryptString(cipher, "password", "salt"));
		// Decrypting with the wrong password must throw CryptographicException or a subtype, which
		// ThrowsAny accepts.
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
		// Tiers are the value over 20, floored, so 19.9 is tier 0 and 45 is tier 2. The value 100
		// stays at tier 4 instead of 5.
		Assert.Equal(0, converter.GetTierFromValue(19.9f));
		Assert.Equal(2, converter.GetTierFromValue(45));
		Assert.Equal(4, converter.GetTierFromValue(100));
		// High converts to 60, and 60 converts back to High, so the description and value mappings
		// agree.
		Assert.Equal(60, converter.GetValueFromDescription("High"));
		Assert.Equal("High", converter.GetDescription(converter.GetTierFromValue(60)));
		Assert.Equal(4, converter.GetTierFromValue(converter.GetValueFromDescription("Very High")));
	}

	[Fact]
	public void AFirstTimeRewardIsGivenOnceAcrossRuns()
	{
		// MainGame returns its data folder, and the restart below reuses it so the saved reward
		// flag is read back.
		string data = Play.MainGame(2);
		float xp = XPHelper.instance.GetCurrentXP();
		XPHelper.instance.AddXPFirstTimeOnly("HasReadABook", 10);
		XPHelper.instance.AddXPFirstTimeOnly("HasReadABook", 10);
		Assert.Equal(xp + 10, XPHelper.instance.GetCurrentXP());

		Play.Type("quit");
		Play.MainGame(2, data);
		xp = XPHelper.instance.GetCurrentXP();
		XPHelper.instance.AddXPFirstTimeOnly("HasReadABook", 10);
		Assert.Equal(xp, XPHelper.instance.GetCurrentXP());
	}
}
