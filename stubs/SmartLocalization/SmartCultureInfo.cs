// Stand-in for SmartLocalization's SmartCultureInfo: names one language the game ships by its code ("en", "nl").
namespace SmartLocalization {
	public class SmartCultureInfo {
		public string languageCode;

		public SmartCultureInfo(string languageCode) {
			this.languageCode = languageCode;
		}
	}
}
