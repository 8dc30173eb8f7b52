/*
 * Serialization exception subtype that carries only a message.
 */
using System.Runtime.Serialization;

namespace melsatix.serialization.formatter
{
	public class SimpleFormatterException:SerializationException {
		public SimpleFormatterException(string str):base(str) {
		}
	}


}
