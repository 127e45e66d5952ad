namespace CustomBA.Tests
{
	using Xunit;

	public class WizardTests
	{
		[Fact]
		public void BundleVersionShowsThreeParts()
		{
			Wizard wizard = new Wizard();
			wizard.BundleVersion = "1.2.3.4";

			Assert.Equal("1.2.3", wizard.BundleVersion);
		}

		[Fact]
		public void BundleVersionIsEmptyForTextThatIsNoVersion()
		{
			Wizard wizard = new Wizard();
			wizard.BundleVersion = "not a version";

			Assert.Equal(string.Empty, wizard.BundleVersion);
		}
	}
}
