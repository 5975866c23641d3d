using System;
using System.Diagnostics;

namespace Cursed {
	/// <summary>
	/// This class prints the stack trace for debugging purposes.
	/// </summary>
	public class Tag {
		/// <summary>
		/// This constructor prints the stack trace for the 
		/// method that created this object.
		/// </summary>
		public Tag(String message) {
			StackTrace st = new StackTrace();
			StackFrame[] sf = st.GetFrames();
			
			Console.WriteLine("Tag: " + message);
			
			bool firstPass = true;
			foreach(StackFrame frame in sf) {
				if(firstPass) firstPass = false;
				else {
					Console.WriteLine(" " + frame.GetMethod().DeclaringType +
						"." + frame.GetMethod());
				}
				
			}
		}
	}
}
