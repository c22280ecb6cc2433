/*
 * Stores nodes locally as NodeListItemViewModel entries. Nodes can be created or updated in bulk,
 * read by id or by parent and filter, and changed one field at a time, such as download state or
 * name and notes. Server Node models can also be written under a parent id and read back as Node
 * models.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALDEFEN.Mobile.PageModels;
using ALDEFEN.SecureDataSpace.Client.Models;

namespace ALDEFEN.Mobile.Contracts.Data
{
    public interface INodesRepository : IDisposable
    {
        Task<bool> CreateOrUpdateNodesAsync(IEnumerable<NodeListItemViewModel> nodes);

        Task<bool> CreateOrUpdateNodesAsync(IEnumerable<Node> nodes, int parentNodeId);

        Task<NodeListItemViewModel> ReadByIdAsync(long id);

        /// <summary>
        /// Both read methods share the same defaults, parentId 0 and an empty filter, and differ
        /// only in the model type they return.
        /// </summary>
        Task<List<NodeListItemViewModel>> GetNodesByAsync(long parentId = 0, string filter = "");

        Task<IEnumerable<Node>> GetNodesByReturnNodesAsync(long parentId = 0, string filter = "");

        Task<int> CreateAsync(NodeListItemViewModel node);

        Task<bool> DeleteAsync(NodeListItemViewModel node);
		
        Task<bool> UpdateIsDownloadedByAsync(long fileId, bool isDownloaded);

        Task<bool> UpdateNameAndNotesAsync(long fileId, string name, string notes);

		Task<int> UpdateAsync(NodeListItemViewModel node);
    }
}
