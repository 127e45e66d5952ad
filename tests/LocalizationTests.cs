/*
 * Checks that every public static string in Strings has text and that the Wizard's lookup returns
 * the same text as Strings.
 */
namespace CustomBA.Tests
{
	using System.Reflection;
	using BootstrapperUI.Localization;
	using Xunit;

	public class LocalizationTests
	{
		[Fact]
		public void EveryStringHasText()
		{
			foreach (PropertyInfo property in typeof(Strings).GetProperties(BindingFlags.Public | BindingFlags.Static))
			{
				if (property.PropertyType == typeof(string))
				{
					// The property name is the failure message, naming the empty string.
					Assert.False(string.IsNullOrEmpty((string)property.GetValue(null)), property.Name);
				}
			}
		}

		[Fact]
		public void WizardReadsTheSameResources()
		{
			Wizard wizard = new Wizard();

			Assert.Equal(Strings.Msg_confirmInstallCancel, wizard.GetLocalizedString("Msg_confirmInstallCancel"));
		}
	}
}
