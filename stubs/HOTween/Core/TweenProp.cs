// Stand-in for HOTween's property plug-ins: reads and writes one field or property of the target by reflection and
// interpolates it (float, Vector3, Color; a Vector3 for a Quaternion member is Euler angles).
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	internal class TweenProp
	{
		enum Kind { Float, Vector3, Color, Euler }

		readonly object target;
		readonly PropertyInfo property;
		readonly FieldInfo field;
		readonly Kind kind;
		readonly float[] value;
		readonly bool relative;
		float[] start;
		float[] end;

		public TweenProp(object target, string name, object endValue, bool isRelative)
		{
			this.target = target;
			relative = isRelative;
			Type type = target.GetType();
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
			property = type.GetProperty(name, flags);
			if (property == null)
				field = type.GetField(name, flags);
			Type memberType = property != null ? property.PropertyType : field != null ? field.FieldType : null;
			if (memberType == null)
				throw new ArgumentException("HOTween: " + type.Name + " has no public field or property " + name);
			// Only these four pairings are accepted here; HOTween's plug-ins also tween other
			// member types such as int, Vector2 and Rect.
			if (memberType == typeof(float) && IsNumber(endValue))
				kind = Kind.Float;
			else if (memberType == typeof(Vector3) && endValue is Vector3)
				kind = Kind.Vector3;
			else if (memberType == typeof(Quaternion) && endValue is Vector3)
				kind = Kind.Euler;
			else if (memberType == typeof(Color) && endValue is Color)
				kind = Kind.Color;
			else
				throw new ArgumentException("HOTween: can't tween " + type.Name + "." + name + " (" + memberType.Name + ") to a " + (endValue == null ? "null" : endValue.GetType().Name));
			value = Split(endValue);
		}

		// A To tween starts from the current value.
		public void StartTo()
		{
			start = Read();
			end = relative ? Add(start, value) : value;
		}

		// A From tween ends on the current value and jumps to its start at once.
		public void StartFrom()
		{
			end = Read();
			start = relative ? Add(end, value) : value;
			Set(0f);
		}

		public void Set(float t)
		{
			float[] v = new float[start.Length];
			for (int i = 0; i < v.Length; i++)
				v[i] = start[i] + (end[i] - start[i]) * t;
			object boxed;
			switch (kind)
			{
			case Kind.Float: boxed = v[0]; break;
			case Kind.Vector3: boxed = new Vector3(v[0], v[1], v[2]); break;
			case Kind.Color: boxed = new Color(v[0], v[1], v[2], v[3]); break;
			default: boxed = Quaternion.Euler(new Vector3(v[0], v[1], v[2])); break;
			}
			if (property != null)
				property.SetValue(target, boxed, null);
			else
				field.SetValue(target, boxed);
		}

		float[] Read()
		{
			object current = property != null ? property.GetValue(target, null) : field.GetValue(target);
			if (kind == Kind.Euler)
				current = ((Quaternion)current).eulerAngles;
			return Split(current);
		}

		static float[] Split(object v)
		{
			if (v is Vector3)
			{
				Vector3 p = (Vector3)v;
				return new float[] { p.x, p.y, p.z };
			}
			if (v is Color)
			{
				Color c = (Color)v;
				return new float[] { c.r, c.g, c.b, c.a };
			}
			return new float[] { Convert.ToSingle(v) };
		}

		static float[] Add(float[] a, float[] b)
		{
			float[] sum = new float[a.Length];
			for (int i = 0; i < a.Length; i++)
				sum[i] = a[i] + b[i];
			return sum;
		}

		static bool IsNumber(object v)
		{
			return v is float || v is int || v is double;
		}
	}
}
