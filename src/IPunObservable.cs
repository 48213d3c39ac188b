/*
 * Declares one callback receiving a PhotonStream and a PhotonMessageInfo, with missing-XML-doc
 * warnings suppressed.
 */
#pragma warning disable 1591

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
