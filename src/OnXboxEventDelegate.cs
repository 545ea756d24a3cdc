/// <summary>
/// A game callback for one of LPXboxServicesManager's platform events.
/// </summary>
public delegate void OnXboxEventDelegate();
