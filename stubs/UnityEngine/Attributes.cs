// Stand-in for the Unity engine (part: the attributes the scripts carry; they have no effect here).
using System;

namespace UnityEngine
{
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
