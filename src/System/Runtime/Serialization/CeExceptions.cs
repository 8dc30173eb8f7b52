/*
 * Declares minimal exception types whose constructors either forward a message or take nothing.
 */
namespace System.Runtime.Serialization
{
	public class SerializationException:Exception {
		public SerializationException(string str):base(str) {
		}
	}
}

namespace System
{
	public class NotImplementedException:Exception {
		public NotImplementedException() {
		}
	}
}
