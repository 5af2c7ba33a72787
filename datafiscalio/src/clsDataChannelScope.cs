/*
 * Holds the OAuth scopes of a channel. Stored scopes are read and rewritten per channel, and the
 * fixed scope sets for e-mail and cloud-drive sign-in are built in memory without touching the
 * database.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataChannelScope : clsAbsData<ChannelScope>
    {
        // Scopes of the public OAuth application (offline_access keeps a refresh token).
        private static readonly string[] consEmailScopes = { "offline_access", "https://outlook.office.com/IMAP.AccessAsUser.All", "https://outlook.office.com/POP.AccessAsUser.All", "https://outlook.office.com/SMTP.Send" };
        /// <summary>
        /// The cloud-drive sign-in also asks for offline_access, so both sets keep a refresh token;
        /// User.Read and Files.ReadWrite.All are Microsoft Graph scopes.
        /// </summary>
        private static readonly string[] consCloudDriveScopes = { "offline_access", "User.Read", "Files.ReadWrite.All" };

        public async Task<List<ChannelScope>> funcGetListByChannelAsync(string pChannelId)
        {
            return await funcGetListWhereAsync("channelid = @channelid", new Dictionary<string, object> { { "channelid", pChannelId } }, "scope");
        }

        /// <summary>
        /// The scopes of the public OAuth e-mail sign-in for the channel.
        /// </summary>
        public List<ChannelScope> funcGetChannelEmailScope(string pChannelId)
        {
            // Each call builds new ChannelScope objects stamped with the given channel ID, one per
            // fixed scope, and none is saved; passing the list to funcSyncAsync would store it.
            return consEmailScopes.Select(s => new ChannelScope { ChannelId = pChannelId, Scope = s }).ToList();
        }

        public List<ChannelScope> funcGetChannelCloudDriveScope(string pChannelId)
        {
            return consCloudDriveScopes.Select(s => new ChannelScope { ChannelId = pChannelId, Scope = s }).ToList();
        }

        /// <summary>
        /// Replaces the channel's scopes by the list.
        /// </summary>
        public async Task funcSyncAsync(Channel pChannel, List<ChannelScope> pList)
        {
            // Delete then insert, so scopes missing from pList are dropped and every item takes
            // pChannel.ID.
            await funcExecuteAsync("DELETE FROM " + _Meta.TableName + " WHERE channelid = @channelid", new Dictionary<string, object> { { "channelid", pChannel.ID } });
            foreach (ChannelScope varItem in pList)
            {
                varItem.ChannelId = pChannel.ID;
                await funcInsertAsync(varItem);
            }
        }
    }
}
