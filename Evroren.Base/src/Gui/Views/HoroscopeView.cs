using System.Drawing;
using System.Windows.Forms;
using Evroren.Base.Astro;

namespace Evroren.Base.Gui
{
	/// <summary>
	/// A view of one horoscope (or two or three, for collated and synastry views), shown by a
	/// control and drawable into any Graphics.
	/// </summary>
	public abstract class HoroscopeView
	{
		readonly HoroscopeViewType type;
		Horoscope horoscope, horoscopeB, horoscopeC;

		protected HoroscopeView(HoroscopeViewType type)
		{
			this.type = type;
			type.DataChanged += TypeDataChanged;
		}

		public HoroscopeViewType Type { get { return type; } }

		/// <summary>The shown horoscope, or null. Setting the same one again does nothing.</summary>
		public Horoscope Horoscope
		{
			get { return horoscope; }
			set { Replace(ref horoscope, value); }
		}

		/// <summary>The second horoscope (AB-collated, synastry), or null.</summary>
		public Horoscope HoroscopeB
		{
			get { return horoscopeB; }
			set { Replace(ref horoscopeB, value); }
		}

		/// <summary>The third horoscope, or null.</summary>
		public Horoscope HoroscopeC
		{
			get { return horoscopeC; }
			set { Replace(ref horoscopeC, value); }
		}

		/// <summary>Lets go of the view's type and horoscopes, for a view whose window has closed.</summary>
		public void Release()
		{
			type.DataChanged -= TypeDataChanged;
			Horoscope = HoroscopeB = HoroscopeC = null;
		}

		/// <summary>The control that shows the view.</summary>
		public abstract Control Control { get; }

		/// <summary>Draws the view into <paramref name="g"/> at its current transform.</summary>
		public abstract void Draw(Graphics g, RectangleF cliprect, HoroscopeViewDrawMode mode);

		/// <summary>Called when the options of the view's type changed.</summary>
		protected virtual void OnOptionsChanged()
		{
		}

		/// <summary>Called when a horoscope was replaced or recalculated.</summary>
		protected virtual void OnHoroscopeChanged()
		{
		}

		void Replace(ref Horoscope field, Horoscope value)
		{
			if (field == value)
				return;
			if (field != null)
				field.Changed -= HoroscopeDataChanged;
			field = value;
			if (field != null)
				field.Changed += HoroscopeDataChanged;
			OnHoroscopeChanged();
		}

		void TypeDataChanged(object sender)
		{
			OnOptionsChanged();
		}

		void HoroscopeDataChanged(object sender)
		{
			OnHoroscopeChanged();
		}
	}
}
