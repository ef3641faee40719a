/*
 * Read-only login name and GUID that together identify a user.
 */
using System;

namespace SolriNix.Flowwer.SDK;

public interface IReadOnlyUserKey
{
	string LoginName { get; }
	Guid UserGuid { get; }
}
