/*
 * Packs an event's target object, its UTweenEventType and any extra arguments passed after the
 * type into public fields.
 */
using UnityEngine;

namespace com.branevia.transitions.events {
    public class UTweenEvent
    {
        public object			target;
        public UTweenEventType	type;
        public object[]			param;
	
        public UTweenEvent( object p_target, UTweenEventType p_type, params object[] p_params ) {
            target	= p_target;
            type	= p_type;
            param	= p_params;
        }
    }
}
