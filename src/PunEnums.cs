using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// Which Photon server the client is connected to. A cloud connection reaches the name server
/// first, then the master server, then the game server.
/// </summary>
public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer
}


/// <summary>
/// Available serialization options for networkedTransform
/// </summary>
public enum OnSerializeTransform
{
    /// <summary>
    /// Implicit values 0 to 4; OnlyPosition is the default.
    /// </summary>
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All
}


/// <summary>
/// Available serialization options for networkedRigidBody
/// </summary>
public enum OnSerializeRigidBody
{
	OnlyVelocity,
	OnlyAngularVelocity,
	All
}



/// <summary>
/// Off sends nothing. ReliableDeltaCompressed sends reliably and skips unchanged values. Unreliable
/// sends every pass, and UnreliableOnChange sends only while values change.
/// </summary>
public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }
/// <summary>
/// Fixed keeps the creator as owner. Takeover lets any client take ownership. Request asks the
/// current owner.
/// </summary>
public enum OwnershipOption { Fixed, Takeover, Request }



#pragma warning restore 1591
