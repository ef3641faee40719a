using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK.RuleModels;

/// <summary>
/// Provides an immutable identifier to a user.
/// <para />
/// The <see cref="UserGuid"/> is the way to identify a user, a <see cref="LoginName"/> could theoretically change over time.
/// That is especially true for users that are provisioned via SCIM.
/// </summary>
[DataContract]
public class UserKey : IEquatable<UserKey>, IReadOnlyUserKey
{
	/// <summary>
	/// Lets callers group or look up keys by GUID alone.
	/// </summary>
	public static readonly Func<IReadOnlyUserKey, Guid> GuidSelector = static uk => uk.UserGuid;

	public UserKey()
	{
	}

	/// <summary>
	/// Copies the login name and GUID but not the numeric user ID.
	/// </summary>
	public UserKey(IUserIdent user)
	{
		this.LoginName = user.LoginName;
		this.UserGuid = user.UserGuid;
	}

	[DataMember]
	public string LoginName { get; set; } = null!;

	[DataMember]
	public Guid UserGuid { get; init; }

	public static bool operator ==(UserKey? left, UserKey? right)
	{
		return EqualsCore(left, right);
	}

	public static bool operator !=(UserKey? left, UserKey? right)
	{
		return !EqualsCore(left, right);
	}

	public static UserKey Create(KeyValuePair<string, Guid> kvp) => new() { LoginName = kvp.Key, UserGuid = kvp.Value };

	/// <summary>
	/// Identity is the GUID only, so two keys with different login names but the same GUID are
	/// equal.
	/// </summary>
	public override bool Equals(object? obj)
	{
		if (obj is null)
		{
			return false;
		}

		if (ReferenceEquals(this, obj))
		{
			return true;
		}

		return obj is UserKey other && Equals(other);
	}

	public bool Equals(UserKey? other)
	{
		return other?.UserGuid == UserGuid;
	}

	/// <summary>
	/// Hashes only the GUID, which keeps it consistent with Equals.
	/// </summary>
	public override int GetHashCode()
	{
		return this.UserGuid.GetHashCode();
	}

	private static bool EqualsCore(UserKey? left, UserKey? right)
	{
		// Two null operands are equal. A null on one side only is unequal.
		return left?.Equals(right) == true || (left is null && right is null);
	}
}
