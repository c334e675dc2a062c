using UnityEngine;

namespace com.branevia.transitions.easing {
	/// <summary>
	/// Here represents a transition related to an easing that will
	/// be used to evaluate a Tween object. The Variables from
	/// Back to Strong already implements all the transitions we
	/// want, to be used to access per say the ease in one specific
	/// transition just do something like Cubic.easeIn(...) or Cubic.easeInOut(...)!
	/// It's important to notice that the variables from Back to Strong
	/// are in reality just a container that basically store all transitions
	/// related to something like Cubic or Sine...
	/// </summary>
	class AllEasings {

		public AllEasings() {
		}

		static public Back Back = new Back();

		static public Bounce Bounce = new Bounce();

		static public Circ Circ = new Circ();

		static public Cubic Cubic = new Cubic();

		static public Elastic Elastic = new Elastic();

		static public Expo Expo = new Expo();

		static public Linear Linear = new Linear();

		static public Quad Quad = new Quad();

		static public Quart Quart = new Quart();

		static public Quint Quint = new Quint();

		static public Sine Sine = new Sine();

		static public Strong Strong = new Strong();
	}
}
