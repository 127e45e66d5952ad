namespace CustomBA
{
	/// <summary>
	/// Possible installation states.
	/// </summary>
	public enum InstallationState
	{
		/// <summary>
		/// Initial state as prerequisite detection runs.
		/// </summary>
		Initializing,

		/// <summary>
		/// Product is not currently installed.
		/// </summary>
		DetectedAbsent,

		/// <summary>
		/// Product is already installed.
		/// </summary>
		DetectedPresent,

		/// <summary>
		/// Newer version of your product is present.
		/// </summary>
		DetectedNewer,

		/// <summary>
		/// Currently installing or uninstalling your product.
		/// </summary>
		Applying,

		/// <summary>
		/// Successfully applied.
		/// </summary>
		Applied,

		/// <summary>
		/// An error occurred. If the user cancels, this value will still be used.
		/// </summary>
		Failed,
	}
}
