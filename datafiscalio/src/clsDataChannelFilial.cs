/*
 * Reads one channel-to-company link and deletes all links of a channel, on the generic data base
 * class.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace data.fiscal.io
{
    public class clsDataChannelFilial : clsAbsData<ChannelFilial>
    {
        /// <summary>
        /// The link of the channel to the company (CNPJ), or null.
        /// </summary>
        public async Task<ChannelFilial> funcGetItemByKeyAsync(string pChannelId, string pFilialId)
        {
            // The first argument is true, as with pUseBuffer in clsDataConfig.
            return await funcGetItemAsync(true, pChannelId, pFilialId);
        }

        public async Task funcDeleteByChannelAsync(string pChannelId)
        {
            // Removes every company link of the channel in one statement.
            await funcExecuteAsync("DELETE FROM " + _Meta.TableName + " WHERE channelid = @channelid", new Dictionary<string, object> { { "channelid", pChannelId } });
        }
    }
}
