// Stand-in for UnityEngine's script attributes: RequireComponent is honoured by AddComponent, the others only mark code for the editor.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		internal Type requiredType;

		public RequireComponent(Type requiredComponent) {
			requiredType = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		/// <summary>
		/// The menu name is dropped; Unity's attribute keeps it as componentMenu.
		/// </summary>
		public AddComponentMenu(string menuName) {
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute {
		public ContextMenu(string itemName) {
		}
	}
}
