/*
 * Declares writing an object to a stream and reading one back.
 */
namespace System.Runtime.Serialization {
	public interface IFormatter {
		void Serialize(System.IO.Stream serializationStream, object o);
		object Deserialize(System.IO.Stream serializationStream);
	}
}
