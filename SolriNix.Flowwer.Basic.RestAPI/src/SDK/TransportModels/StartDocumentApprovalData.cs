/*
 * Input for starting a document approval: the guids of the stage-one nominees.
 */
using System;
using System.Collections.Generic;

namespace SolriNix.Flowwer.SDK.TransportModels
{
    public class StartDocumentApprovalData
    {
        public IReadOnlyCollection<Guid> Stage1NomineeGuids {get; set;}
    }
}
