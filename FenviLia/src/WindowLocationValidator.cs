using System.Drawing;
using System.Windows.Forms;

namespace FenviLia
{
	/// <summary>
	/// Validates window locations. 
	/// </summary>
	public class WindowLocationValidator : SettingValidatorBaseAttribute
	{
		/// <summary>
		/// Validates window localtion on all Screens.
		/// </summary>
		public override void Validate(ref object value)
		{
			// A caption-height square at the saved point stands for the title bar; the location
			// counts as visible if any screen's working area touches it.
			var rect = new Rectangle((Point) value, new Size(SystemInformation.CaptionHeight, SystemInformation.CaptionHeight));

			var inside = false;

			foreach (var screen in Screen.AllScreens)
				inside |= screen.WorkingArea.IntersectsWith(rect);

			if (inside == false)
			{
				IsValid = false;
				value = Point.Empty;

				// Resetting to Point.Empty alone would put the window in the corner, so a Form
				// container is also switched to CenterParent. Once its handle exists the start
				// position no longer applies, so the form keeps the location it has.
				if (Container is Form)
				{
					((Form) Container).StartPosition = FormStartPosition.CenterParent;
					if (((Form) Container).IsHandleCreated)
						value = ((Form) Container).Location;
				}
			}
		}
	}
}
