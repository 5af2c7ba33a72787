/*
 * Stores the HTTP headers of a channel; they are read in keycode order and rewritten as a whole
 * set by funcSyncAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataChannelHttpHeader : clsAbsData<ChannelHttpHeader>
    {
        public async Task<List<ChannelHttpHeader>> funcGetListByChannelAsync(string pChannelId)
        {
            return await funcGetListWhereAsync("channelid = @channelid", new Dictionary<string, object> { { "channelid", pChannelId } }, "keycode");
        }

        /// <summary>
        /// Replaces the channel's headers by the list.
        /// </summary>
        public async Task funcSyncAsync(Channel pChannel, List<ChannelHttpHeader> pList)
        {
            // Every stored header of the channel is deleted first, so headers left out of pList
            // disappear and an empty list clears them all. Each item then gets the channel's ID
            // before its insert, whatever ChannelId it had.
            await funcExecuteAsync("DELETE FROM " + _Meta.TableName + " WHERE channelid = @channelid", new Dictionary<string, object> { { "channelid", pChannel.ID } });
            foreach (ChannelHttpHeader varItem in pList)
            {
                varItem.ChannelId = pChannel.ID;
                await funcInsertAsync(varItem);
            }
        }
    }
}
