/*
 * Lists eleven named persistence options; None comes first, so it is the default value zero.
 */
namespace Telerik.Localization.Configuration
{
	public enum PersistenceMode
	{
		None,
		PathPrefix,
		PagePrefix,
		PageSuffix,
		QueryString,
		Session,
		Cookie,
		UserProfile,
		BrowserSettings,
		DomainName,
		DomainExtension
	}

}
