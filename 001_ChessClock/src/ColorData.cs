/*
 * Holds a colour for XML settings: XmlSerializer skips Color and stores ColorInt, its ARGB
 * integer, and each setter updates both.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

[Serializable]
public class ColorData
{
	protected int _colorInt;

	[XmlIgnore]
	public Color Color
	{
		get
		{
			return _color;
		}
		set
		{
			_color=value;
			_colorInt=value.ToArgb();
		}
	}

	public int ColorInt
	{
		get
		{
			return _colorInt;
		}
		set
		{
			_colorInt=value;
			_color=Color.FromArgb(value);
		}
	}

	protected Color _color=SystemColors.Control;

	public ColorData()
	{

	}
}
