
/*
 * Creates a stream reader for callers by wrapping a new StreamReader over the given stream in
 * AbsStreamReader.
 */
namespace Meldanix.ContentComposer.Core.Providers{
    public class AbsStreamReaderProvider: IAbsStreamReaderProvider{
        public IAbsStreamReader Create(System.IO.Stream stream) {
            return new Meldanix.ContentComposer.Core.Wrappers.AbsStreamReader(new System.IO.StreamReader(stream));
	    }
    }
}
