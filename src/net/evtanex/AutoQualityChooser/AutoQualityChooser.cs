using net.evtanex.Singleton;

namespace net.evtanex.AutoQualityChooser
{
	/// <summary>
	/// Holds the quality settings; ParticleAmountIncreaser reads minAcceptableFramerate.
	/// </summary>
	public class AutoQualityChooser : SingletonBase {

		public AutoQualityChooserSettings settings = new AutoQualityChooserSettings ();

		public override void Elect () {
			if (settings == null) {
				settings = new AutoQualityChooserSettings ();
			}
		}
	}
}
