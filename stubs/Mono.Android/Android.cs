// Stand-in for the Android API (Mono.Android) that the head calls: activities, a context with
// its display metrics and resources, views, colours and the gradient drawable. Views keep what
// is set on them; nothing is drawn.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// The generated resource ids are already final here.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density { get; set; } = 1;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            return unit == ComplexUnitType.Dip ? value * metrics.Density : value;
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        readonly Dictionary<string, int> identifiers = new Dictionary<string, int>();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>
        /// The same name always gets the same id; 0 for an empty name, as for an unknown one.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // On Android an unknown name gives 0. In this stub, every nonempty name gets its own
            // id instead, counting up from 0x01020000 in the order names are first asked for. The
            // first name gets 0x01020000, the second 0x01020001, and later calls with either name
            // return the same id.
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }
            lock (identifiers)
            {
                if (!identifiers.TryGetValue(name, out var id))
                {
                    id = 0x01020000 + identifiers.Count;
                    identifiers[name] = id;
                }
                return id;
            }
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public Context(float density = 1)
        {
            Resources.DisplayMetrics.Density = density;
        }

        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        /// <summary>
        /// The density comes from DEVICE_DENSITY rather than the screen. When that variable is
        /// unset it is 3, so ApplyDimension(Dip, 8, metrics) gives 24. A value that float.Parse
        /// cannot read throws here.
        /// </summary>
        public Activity() : base(float.Parse(Environment.GetEnvironmentVariable("DEVICE_DENSITY") ?? "3", System.Globalization.CultureInfo.InvariantCulture))
        {
        }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }
    }
}

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public byte A { get; }

        public static Color Transparent => new Color(0, 0, 0, 0);

        public bool Equals(Color other) => R == other.R && G == other.G && B == other.B && A == other.A;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => (A << 24) | (R << 16) | (G << 8) | B;

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";

        public static bool operator ==(Color left, Color right) => left.Equals(right);

        public static bool operator !=(Color left, Color right) => !left.Equals(right);
    }
}

namespace Android.Graphics.Drawables
{
    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
    }

    public abstract class Drawable
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Android.Graphics.Color color)
        {
            Color = color;
        }

        public Android.Graphics.Color Color { get; }
    }

    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }

        public Android.Graphics.Color Color { get; private set; }

        public int StrokeWidth { get; private set; }

        public Android.Graphics.Color StrokeColor { get; private set; }

        public float CornerRadius { get; private set; }

        public void SetShape(ShapeType shape) => Shape = shape;

        public void SetColor(Android.Graphics.Color color) => Color = color;

        public void SetStroke(int width, Android.Graphics.Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetCornerRadius(float radius) => CornerRadius = radius;
    }
}

namespace Android.Views
{
    public class View
    {
        /// <summary>
        /// Only views added through AddView are found, one level deep, and never the view itself.
        /// On Android, FindViewById checks the view and then all of its descendants.
        /// </summary>
        readonly Dictionary<int, View> children = new Dictionary<int, View>();

        public View(Android.Content.Context context)
        {
            Context = context;
        }

        public Android.Content.Context Context { get; }

        public Android.Content.Res.Resources Resources => Context.Resources;

        public Android.Graphics.Drawables.Drawable Background { get; private set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackground(Android.Graphics.Drawables.Drawable background) => Background = background;

        public void SetBackgroundColor(Android.Graphics.Color color) => Background = new Android.Graphics.Drawables.ColorDrawable(color);

        /// <summary>
        /// The inner view with this id, or null.
        /// </summary>
        public View FindViewById(int id) => children.TryGetValue(id, out var child) ? child : null;

        protected void AddView(int id, View child) => children[id] = child;
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public TextView(Android.Content.Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// The search box, with its framework search plate inside.
    /// </summary>
    public class SearchView : Android.Views.View
    {
        public SearchView(Android.Content.Context context) : base(context)
        {
            AddView(Resources.GetIdentifier("android:id/search_plate", null, null), new Android.Views.View(context));
        }
    }
}
