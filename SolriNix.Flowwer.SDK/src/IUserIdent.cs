/*
 * Adds a numeric user ID and default equality to the user key.
 */
using System;
using SolriNix.Flowwer.SDK.RuleModels;

namespace SolriNix.Flowwer.SDK;

public interface IUserIdent : IEquatable<IUserIdent>, IReadOnlyUserKey
{
	int UserId { get; }

	/// <summary>
	/// Both GUID and user ID must match; the login name is ignored.
	/// </summary>
	bool IEquatable<IUserIdent>.Equals(IUserIdent? other)
	{
		return other != null && other.UserGuid == UserGuid && other.UserId == UserId;
	}
}
