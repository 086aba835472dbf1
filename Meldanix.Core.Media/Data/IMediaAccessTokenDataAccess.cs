/*
 * Inserts, looks up, deletes and purges media access tokens; a lookup needs both name and media
 * identifier.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaAccessTokenDataAccess
{
    void InsertAccessToken(MediaAccessToken token);

    void DeleteAccessToken(string name);

    MediaAccessToken GetAccessToken(string name, string mediaIdentifier);

    void PurgeExpiredTokens();
}
