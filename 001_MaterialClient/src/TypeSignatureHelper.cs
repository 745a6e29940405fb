/*
 * Moves between a Type's array, pointer and by-ref wrapping and stacks of GridPosition records.
 * GetTypeRanks reads the wrapping from a Type and ParseRankSuffixes reads it from a type name's
 * trailing suffixes, and both push the outermost modifier first. ApplyRanks pops the records and
 * wraps a bare type with each in turn. With a last-in-first-out pop the innermost modifier is
 * applied first, so passing a type's GetTypeRanks result and its innermost element type to
 * ApplyRanks rebuilds that type.
 */
using System;

internal static class TypeSignatureHelper
{
    /// <summary>
    /// Recurses through every layer, so int[]*&amp; and int[][] both reduce to int.
    /// </summary>
    public static Type UnwrapElementType(Type type)
    {
        if (type.IsByRef || type.IsArray || type.IsPointer)
        {
            return TypeSignatureHelper.UnwrapElementType(type.GetElementType());
        }
        return type;
    }

    /// <summary>
    /// Strips at most one pointer or by-ref layer and leaves arrays untouched: int*&amp; gives
    /// int*, and int[] stays int[].
    /// </summary>
    public static Type GetNonArrayElementType(Type type)
    {
        if (type.HasElementType && !type.IsArray)
        {
            type = type.GetElementType();
        }
        return type;
    }

    /// <summary>
    /// Records modifiers from the outermost inward: kind 0 is an array with its rank in Rank, kind
    /// 1 a pointer, kind 2 by-ref. A plain type yields an empty result.
    /// </summary>
    public static RankStack<GridPosition> GetTypeRanks(Type type)
    {
        RankStack<GridPosition> result = new RankStack<GridPosition>();
        Type current = type;
        for (;;)
        {
            if (current.IsArray)
            {
                result.PushItem(new GridPosition
                {
                    Kind = 0,
                    Rank = current.GetArrayRank()
                });
            }
            else
            {
                if (current.IsByRef)
                {
                    result.PushItem(new GridPosition
                    {
                        Kind = 2
                    });
                }
                else
                {
                    if (!current.IsPointer)
                    {
                        break;
                    }
                    result.PushItem(new GridPosition
                    {
                        Kind = 1
                    });
                }
            }
            // Example: for int[][,], the outer single-dimension array pushes kind 0 with rank 1,
            // its int[,] element pushes kind 0 with rank 2, and int ends the loop.
            current = current.GetElementType();
        }
        return result;
    }

    /// <summary>
    /// Peels suffixes off the end of the name, rightmost first, using the same kind encoding as
    /// GetTypeRanks.
    /// </summary>
    public static RankStack<GridPosition> ParseRankSuffixes(string name)
    {
        string text = name;
        RankStack<GridPosition> result = new RankStack<GridPosition>();
        for (;;)
        {
            if (text.EndsWith(StringTable.aor(-1786565248), StringComparison.Ordinal))
            {
                result.PushItem(new GridPosition
                {
                    Kind = 2
                });
                text = text.Substring(0, text.Length - 1);
            }
            else
            {
                if (text.EndsWith(StringTable.aor(-1786565192), StringComparison.Ordinal))
                {
                    result.PushItem(new GridPosition
                    {
                        Kind = 1
                    });
                    text = text.Substring(0, text.Length - 1);
                }
                else
                {
                    if (text.EndsWith(StringTable.aor(-1786565200), StringComparison.Ordinal))
                    {
                        result.PushItem(new GridPosition
                        {
                            Kind = 0,
                            Rank = 1
                        });
                        text = text.Substring(0, text.Length - 2);
                    }
                    else
                    {
                        // Reached only when the one- and two-character checks above have failed;
                        // the scan below starts at the character before the last one.
                        if (!text.EndsWith(StringTable.aor(-1786565207), StringComparison.Ordinal))
                        {
                            break;
                        }
                        int rank = 1;
                        int bracketIndex = -1;
                        for (int i = text.Length - 2; i >= 0; i--)
                        {
                            switch (text[i])
                            {
                            // Each comma adds a dimension: two commas between the '[' and the last
                            // character give rank 1 + 2 = 3, and text is then cut at the '['.
                            case ',':
                                rank++;
                                break;
                            case '[':
                                bracketIndex = i;
                                // Setting i to -1 ends the for loop, since the break below only
                                // leaves the switch.
                                i = -1;
                                break;
                            default:
                                // Any character other than a comma met before the '[' aborts the
                                // parse, so digits or spaces there are rejected.
                                throw new InvalidOperationException(StringTable.aor(-1786565154));
                            }
                        }
                        // Reached when the scan reaches the start of the name without finding a
                        // '['.
                        if (bracketIndex < 0)
                        {
                            throw new InvalidOperationException(StringTable.aor(-1786565168));
                        }
                        text = text.Substring(0, bracketIndex);
                        result.PushItem(new GridPosition
                        {
                            Kind = 0,
                            Rank = rank
                        });
                    }
                }
            }
        }
        return result;
    }

    public static Type ApplyRanks(Type type, RankStack<GridPosition> ranks)
    {
        Type result = type;
        // Drains the stack it is given, so the caller's stack is empty afterwards.
        while (ranks.Count > 0)
        {
            GridPosition position = ranks.PopItem();
            // Records of any other kind are popped and skipped.
            switch (position.Kind)
            {
            case 0:
                // MakeArrayType() yields the ordinary vector T[], while MakeArrayType(1) would
                // yield a distinct rank-1 multidimensional type, so rank 1 is routed here.
                if (position.Rank == 1)
                {
                    result = result.MakeArrayType();
                }
                else
                {
                    result = result.MakeArrayType(position.Rank);
                }
                break;
            case 1:
                result = result.MakePointerType();
                break;
            case 2:
                result = result.MakeByRefType();
                break;
            }
        }
        return result;
    }
}
