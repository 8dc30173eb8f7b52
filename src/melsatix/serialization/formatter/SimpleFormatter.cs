using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace melsatix.serialization.formatter
{
	/// <summary>
	/// Writes an object as text: its type's full name on the first line, then one "name=value"
	/// line for each public instance field, in Util.NeutralCulture.
	/// </summary>
	public class SimpleFormatter:IFormatter {
		public void Serialize(Stream serializationStream, object o) {
			StreamWriter sw=new StreamWriter(serializationStream);
			sw.WriteLine(o.GetType().FullName);
			foreach (FieldInfo fi in o.GetType().GetFields(BindingFlags.Public|BindingFlags.Instance)) {
				sw.WriteLine("{0}={1}",fi.Name,Convert.ToString(fi.GetValue(o),Util.NeutralCulture));
			}
			sw.Flush();
		}

		/// <summary>
		/// Returns null when the named type can't be created; a line that isn't a known field with
		/// a readable value raises SimpleFormatterException.
		/// </summary>
		public object Deserialize(Stream serializationStream) {
			StreamReader sr=new StreamReader(serializationStream);
			object o=Util.createObject(sr.ReadLine());
			if (o==null) return null;
			string line;
			while ((line=sr.ReadLine())!=null) {
				int pos=line.IndexOf('=');
				FieldInfo fi=pos<0 ? null : o.GetType().GetField(line.Substring(0,pos),BindingFlags.Public|BindingFlags.Instance);
				if (fi==null) throw new SimpleFormatterException("Unreadable line: "+line);
				try {
					fi.SetValue(o,Convert.ChangeType(line.Substring(pos+1),fi.FieldType,Util.NeutralCulture));
				}catch (Exception) {
					throw new SimpleFormatterException("Unreadable value: "+line);
				}
			}
			return o;
		}
	}
}
