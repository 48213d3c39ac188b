using UnityEngine;

/// <summary>
/// Enumeration for log output levels for the Photon provided logger, which is used by default (it outputs to Debug.Log and thus the Unity console).
/// </summary>
/// \ingroup publicApi
public enum PhotonLogLevel
{
    /// <summary>
    /// The Photon provided logger will only log errors. As value 0, this is also the default level.
    /// </summary>
    ErrorsOnly,

    /// <summary>The Photon provided logger will only log important information and errors.</summary>
    Informational,

    /// <summary>The Photon provided logger will log every last bit of information.</summary>
    Full
}
