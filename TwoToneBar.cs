using System.Collections.Specialized;			// for NVC
using System.Drawing;
using System.Windows.Forms;



class TwoToneBar : System.Windows.Forms.Control
{
	/// <summary>
	/// Light tone, drawn on the lower or right half in two-tone mode and over the whole bar
	/// otherwise.
	/// </summary>
	internal System.Drawing.Color	ColorAValue	= SystemColors.ControlLightLight;

	/// <summary>
	/// Dark tone, used only in two-tone mode, where it fills the upper or left half.
	/// </summary>
	internal System.Drawing.Color	ColorBValue		= SystemColors.ControlDark;

	internal System.Windows.Forms.Orientation	BarOrientationValue = System.Windows.Forms.Orientation.Horizontal;

	internal bool	ShowTwoToneValue = true;							// two-tone rendering by default


	/// <summary>
	/// The default 2 px height gives each tone exactly one pixel row in horizontal mode.
	/// </summary>
	public TwoToneBar()
	{
		// Every fill is sized from Width or Height, so the whole control must repaint when it is
		// resized.
		this.ResizeRedraw	= true;
		Height = 2;
		Width = 100;
	}

	//
	// *************************************************************
	//	<summary>
	//  These properties expose the bar's appearance at design time,
	//  using the standard property interface.
	//  </summary>
	// *************************************************************
	//
	public bool TwoTone
	{	get { return this.ShowTwoToneValue;		}
		set { this.ShowTwoToneValue = value;	}
	}

	public System.Drawing.Color PrimaryColor
	{	get { return this.ColorAValue;	}
		set { this.ColorAValue = value;	}
	}

	public System.Drawing.Color SecondaryColor
	{	get { return this.ColorBValue;		}
		set { this.ColorBValue = value;		}
	}

	public System.Windows.Forms.Orientation Orientation
	{	get { return this.BarOrientationValue;	}
		set { this.BarOrientationValue = value;	}
	}

	/// <summary>
	/// Thickness across the bar rather than its run: Height when horizontal, Width when vertical.
	/// The paint code halves this value, so a 2 px bar splits into 1 px + 1 px.
	/// </summary>
	public int BarLength
	{	get
		{	if (Orientation != System.Windows.Forms.Orientation.Horizontal)
			{
				return Width;
			}

			return Height;
		}
	}


	//
	// *************************************************************
	//	<summary>
	//  The actual render, overrides the base Control's OnPaint
	//  </summary>
	// *************************************************************
	//
	protected override void OnPaint(PaintEventArgs pe)
	{
		Graphics	gGrafix		= pe.Graphics;
		Brush		bstLight	= null;
		Brush		bstDark		= null;

		// Brushes are created per paint and disposed at the end, so no GDI handles outlive the
		// call.
		if (TwoTone)
		{
			bstLight	= new SolidBrush(PrimaryColor);
			bstDark		= new SolidBrush(SecondaryColor);


			if (Orientation == System.Windows.Forms.Orientation.Horizontal)
			{	// top/bottom split
				// Integer halving: with a height of 4 the dark half covers rows 0-1 and the light
				// half rows 2-3.
				gGrafix.FillRectangle(bstDark,  0, 0, Width, BarLength / 2);
				gGrafix.FillRectangle(bstLight, 0, BarLength / 2, Width, BarLength / 2);
			}
			else
			{	// left/right split
				gGrafix.FillRectangle(bstDark, 0, 0, BarLength / 2, Height);
				gGrafix.FillRectangle(bstLight, BarLength / 2, 0, BarLength / 2, Height);
			}
		}
		else
		{	// single tone, just the primary area
			bstLight	= new SolidBrush(PrimaryColor);


			if (Orientation == System.Windows.Forms.Orientation.Horizontal)
			{
				gGrafix.FillRectangle(bstLight, 0, 0, Width, BarLength);
			}
			else
			{
				gGrafix.FillRectangle(bstLight, 0, 0, BarLength, Height);
			}
		}

		// Null checks cover the single-tone path, where no dark brush is ever created.
		if (bstLight != null)
		{
			bstLight.Dispose();
		}

		if (bstDark != null)
		{
			bstDark.Dispose();
		}
	}
}
