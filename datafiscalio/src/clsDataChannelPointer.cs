/*
 * Keeps per-channel pointers for each document type and offers the document types a channel can
 * have, chosen by its integration type. funcSyncAsync rewrites the channel's pointers as one set.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    public class clsDataChannelPointer : clsAbsData<ChannelPointer>
    {
        /// <summary>
        /// The document types that a platform channel keeps a pointer for.
        /// </summary>
        public List<clsObjectType> funcGetDFeTypeList(string pTypeInt)
        {
            // NF-e is in every list. OMIE adds CT-e and NFS-e, and every other value adds NFC-e
            // instead, so the list has two or three entries.
            List<clsObjectType> varList = new List<clsObjectType> { new clsObjectType { Value = "NFe", Name = "NF-e" } };
            if (clsFunction.IsEqual(pTypeInt, "OMIE"))
            {
                varList.Add(new clsObjectType { Value = "CTe", Name = "CT-e" });
                varList.Add(new clsObjectType { Value = "NFSe", Name = "NFS-e" });
            }
            else
            {
                varList.Add(new clsObjectType { Value = "NFCe", Name = "NFC-e" });
            }
            return varList;
        }

        public async Task<List<ChannelPointer>> funcGetListByChannelAsync(string pChannelId)
        {
            return await funcGetListWhereAsync("channelid = @channelid", new Dictionary<string, object> { { "channelid", pChannelId } }, "dfetype");
        }

        /// <summary>
        /// Replaces the channel's pointers by the list.
        /// </summary>
        public async Task funcSyncAsync(Channel pChannel, List<ChannelPointer> pList)
        {
            // Deletes all pointers of the channel before inserting, so the table ends with exactly
            // the items of pList. Each item is stamped with pChannel.ID, and an empty list leaves
            // the channel with none.
            await funcExecuteAsync("DELETE FROM " + _Meta.TableName + " WHERE channelid = @channelid", new Dictionary<string, object> { { "channelid", pChannel.ID } });
            foreach (ChannelPointer varItem in pList)
            {
                varItem.ChannelId = pChannel.ID;
                await funcInsertAsync(varItem);
            }
        }
    }
}
