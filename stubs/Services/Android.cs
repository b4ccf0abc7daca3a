// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject): no device here, it prints each call it gets.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string description;

		public AndroidJavaObject(string className, params object[] args) : this(className + "(" + Args(args) + ")", false)
		{
			Console.WriteLine("android: new " + description);
		}

		protected AndroidJavaObject(string description, bool silent) { this.description = description; }

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("android: Call " + methodName + "(" + Args(args) + ")");
		}

		/// <summary>
		/// Here this returns a placeholder (a new object, a description string, or the type's
		/// default), whereas Unity returns the Java method's real result.
		/// </summary>
		public T Call<T>(string methodName, params object[] args)
		{
			Console.WriteLine("android: Call " + methodName + "(" + Args(args) + ")");
			return Result<T>(description + "." + methodName + "(" + Args(args) + ")");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Console.WriteLine("android: CallStatic " + methodName + "(" + Args(args) + ")");
			return Result<T>(description + "." + methodName + "(" + Args(args) + ")");
		}

		public T GetStatic<T>(string fieldName)
		{
			Console.WriteLine("android: GetStatic " + fieldName);
			return Result<T>(description + "." + fieldName);
		}

		public override string ToString() => description;

		// A Java string (a static field such as Intent.ACTION_SEND) is named for what was asked: no device holds its value.
		static T Result<T>(string description) =>
			typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(description, true) : typeof(T) == typeof(string) ? (T)(object)description : default(T);

		static string Args(object[] args) => args == null ? "" : string.Join(", ", args.Select(a =>
			a == null ? "null" : a is string s ? "\"" + s + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture)));
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
			Console.WriteLine("android: class " + className);
		}
	}
}
