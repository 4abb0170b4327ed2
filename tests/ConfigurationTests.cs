/*
 * Checks the culture configuration read by LocalizationManager from the test configuration: the
 * order of cultures and their keys, the default culture, the reduction to neutral cultures, and
 * lookups by key, mapping key or LCID.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using Telerik.Localization;
using Xunit;

namespace Telerik.Localization.Tests
{
	public class ConfigurationTests
	{
		[Fact]
		public void CulturesStartWithTheDefaultAndAreReducedToNeutralOnes()
		{
			// The key "fr-fr" stays as configured while its culture is reduced to the neutral
			// "fr".
			Assert.Equal(new[] { "en", "de", "fr-fr" }, LocalizationManager.Cultures.Keys.ToArray());
			Assert.Equal(new[] { "en", "de", "fr" }, LocalizationManager.Cultures.Values.Select(c => c.Name).ToArray());
			Assert.Equal("en", LocalizationManager.DefaultCulture.Name);
		}

		[Fact]
		public void IsDefaultCultureComparesTheNeutralUICulture()
		{
			// The UI culture is per thread, so it is restored in finally to keep later tests
			// unaffected.
			CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
			try
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
				// "en-GB" counts as default because its neutral parent "en" is the default
				// culture.
				Assert.True(LocalizationManager.IsDefaultCulture);
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
				Assert.False(LocalizationManager.IsDefaultCulture);
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = saved;
			}
		}

		[Fact]
		public void GetNeutralCultureWalksUpToTheFirstNeutralParent()
		{
			Assert.Equal("fr", LocalizationManager.GetNeutralCulture(new CultureInfo("fr-FR")).Name);
			Assert.Equal("de", LocalizationManager.GetNeutralCulture(new CultureInfo("de")).Name);
			// The invariant culture has no neutral parent to walk to, so it comes back as the same
			// instance.
			Assert.Same(CultureInfo.InvariantCulture, LocalizationManager.GetNeutralCulture(CultureInfo.InvariantCulture));
		}

		[Fact]
		public void TryGetCultureFindsByKeyMappingKeyOrLcid()
		{
			CultureInfo culture;
			// Key lookup ignores case, and "germany" finds "de" through a mapping key; "it" is not
			// configured.
			Assert.True(LocalizationManager.TryGetCulture("FR-fr", out culture));
			Assert.Equal("fr", culture.Name);
			Assert.True(LocalizationManager.TryGetCulture("germany", out culture));
			Assert.Equal("de", culture.Name);
			Assert.False(LocalizationManager.TryGetCulture("it", out culture));

			Assert.True(LocalizationManager.TryGetCulture(new CultureInfo("de").LCID, out culture));
			Assert.Equal("de", culture.Name);
			Assert.False(LocalizationManager.TryGetCulture(new CultureInfo("it").LCID, out culture));
			// A failed lookup leaves the out value null.
			Assert.Null(culture);
		}

		[Fact]
		public void CultureMappingsMapKeysBothWays()
		{
			Assert.Equal("de", LocalizationManager.GetMappingCultureName("DEUTSCH"));
			Assert.Equal("fr", LocalizationManager.GetMappingCultureName("fr"));
			// The first key of a culture is its mapping key.
			Assert.Equal("Deutsch", LocalizationManager.GetMappingKey("DE"));
			Assert.Equal("fr", LocalizationManager.GetMappingKey("fr"));
		}
	}
}
