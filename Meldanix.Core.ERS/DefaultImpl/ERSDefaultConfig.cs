/*
 * Default ERS configuration that only calls the ERSConfig base constructor.
 */
namespace Meldanix.Core.ERS.DefaultImpl {
    public class ERSDefaultConfig : ERSConfig {

        public ERSDefaultConfig()
            : base() {
        }


    }
}
