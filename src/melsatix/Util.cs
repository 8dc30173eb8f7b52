/*
 * Small static helpers for reflection-based creation, assembly version text, axis tick spacing and
 * a culture-neutral CultureInfo.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace melsatix
{
	public class Util
	{
		/// <summary>
		/// Returns null when the name does not resolve or when construction throws, for example for
		/// a type without a public parameterless constructor.
		/// </summary>
		public static object createObject(string clName) {
			object o=null;
			try {
				Type t=Type.GetType(clName);
				if (t!=null) {
					o=Activator.CreateInstance(t);
					if (o!=null)
						return o;
				}
			}catch (Exception) {
			}
			return null;
		}

		public static string getAssVersion(Assembly ass) {
			if (ass==null) {
				ass=Assembly.GetExecutingAssembly();
			}
			string version= ass.FullName;
			int pos=version.IndexOf("Version=");
			if (pos<0) return "1.0.0";
			int endpos= version.IndexOf(",",pos);
			if (endpos<0) return "1.0.0";
			pos+="Version=".Length;
			if (endpos-pos<=0) return "1.0.0";
         
			version= version.Substring(pos,endpos-pos);
			pos=version.LastIndexOf(".");
			version= version.Substring(0,pos);
			return version;
		}

		/// <summary>
		/// Tries expo, expo/2, expo*2, expo*5 and expo*10, where expo is the power of ten at or
		/// below l/TicCount, and keeps the spacing whose tick count l/spacing is nearest TicCount.
		/// Ties keep the earlier one. For example, l=73 and TicCount=5 give expo 10 and counts 7.3,
		/// 14.6, 3.65, 1.46 and 0.73, so 20 wins.
		/// </summary>
		public static double roundTic(double l, int TicCount) {
			//calc closest 10^x
			double dist=l/TicCount;
			double expo=Math.Pow(10.0,Math.Floor(Math.Log10(dist)));

			double closest=expo;
			double closestDist=Math.Abs(l/closest-TicCount);

			double newDist=expo/2;
			double newLen=Math.Abs(l/newDist-TicCount);
			if (newLen<closestDist) {
				closestDist=newLen;
				closest=newDist;
			}

			newDist=expo*2;
			newLen=Math.Abs(l/newDist-TicCount);
			if (newLen<closestDist) {
				closestDist=newLen;
				closest=newDist;
			}

			newDist=expo*5;
			newLen=Math.Abs(l/newDist-TicCount);
			if (newLen<closestDist) {
				closestDist=newLen;
				closest=newDist;
			}

			newDist=expo*10;
			newLen=Math.Abs(l/newDist-TicCount);
			if (newLen<closestDist) {
				closestDist=newLen;
				closest=newDist;
			}

			return closest;
		}
		public static CultureInfo NeutralCulture=new CultureInfo("");
	}
}
