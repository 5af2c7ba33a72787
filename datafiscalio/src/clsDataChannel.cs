/*
 * Serves channel rows: one method fills the direction-dependent defaults of a new channel in
 * memory, the other counts the channels of a machine.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using util.fiscal.io;

namespace data.fiscal.io
{
    public class clsDataChannel : clsAbsData<Channel>
    {
        /// <summary>
        /// Sets the data defaults of a new channel for the proposal (RECEIV/SENDER); nothing is
        /// written to the database.
        /// </summary>
        public Channel funcNewChannelAsync(string pProposal, Channel pChannel)
        {
            // Any proposal other than SENDER gets the receiving defaults: DocIn "X", no DocOut,
            // IMAP e-mail.
            bool varSender = clsFunction.IsEqual(pProposal, "SENDER");
            pChannel.Proposal = pProposal;
            pChannel.DocIn = varSender ? "" : "X";
            pChannel.DocOut = varSender ? "X" : "";
            pChannel.Ftp_Protocol = "FTP";
            pChannel.Email_Protocol = varSender ? "SMTP" : "IMAP";
            pChannel.Ftp_ActionIn = pChannel.Email_ActionIn = pChannel.CloudDriveActionIn = "MOVE";
            return pChannel;
        }

        public async Task<long> funcGetTotalByMachineAsync(string pMachine)
        {
            // Loads the matching rows and counts them in memory.
            return (await funcGetListWhereAsync("machine = @machine", new Dictionary<string, object> { { "machine", pMachine } })).Count;
        }
    }
}
