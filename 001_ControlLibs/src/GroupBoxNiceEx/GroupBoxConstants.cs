namespace ControlLibs.GroupBoxNiceEx
{
	/// <summary>
	/// Constant values used by the group box controls.
	/// </summary>
	public class GroupBoxConstants
	{
		/// <summary>
		/// Degrees per corner arc; four such arcs make a full 360-degree turn.
		/// </summary>
		public const int SweepAngle = 90;
		public const int MinControlHeight = 32;
		public const int MinControlWidth = 96;
	}
}
