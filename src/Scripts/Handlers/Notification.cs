using UnityEngine;

/// <summary>
/// Plain data holder for a name, a payload and a trace flag. All fields stay public and writable
/// after construction.
/// </summary>
public class Notification
{
	/// <summary>
    /// Notifaction name.
    /// </summary>
	public string name;

	/// <summary>
    /// Data sent with the notification.
    /// </summary>
	public object data;

	/// <summary>
    /// Trace this event (for debugging).
    /// </summary>
	public bool trace;

	/// <summary>
    /// Initializes a new instance of the <see cref="Notification"/> class.
    /// </summary>
    /// <param name="aName">A name.</param>
    /// <param name="aData">A data.</param>
    /// <param name="aTrace">If set to <c>true</c> a trace.</param>
	public Notification (string aName, object aData, bool aTrace)
	{
		name = aName;
		trace = aTrace;
		data = aData;
	}
}
