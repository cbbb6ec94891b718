using UnityEngine;
using System;

namespace Expandaball
{
		/// <summary>
		/// One point of a Path. Curved segments run from Position through Handle2 of this point
		/// and Handle1 of the next point to the next Position.
		/// </summary>
		[Serializable]
		public class ControlPoint : ICloneable
		{
				public Vector3 Position;
				public bool Curved;
				public Vector3 Handle1;
				public Vector3 Handle2;

				public ControlPoint (Vector3 position)
				{
						Position = position;
				}

				#region ICloneable implementation

				/// <summary>
				/// All fields are values, so a member-wise copy is a full copy.
				/// </summary>
				public object Clone ()
				{
						return MemberwiseClone ();
				}

				#endregion
		}
}
