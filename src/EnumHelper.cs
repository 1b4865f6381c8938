/*
 * Converts enum values to their int codes through Convert.ToInt32, which throws when the
 * underlying value does not fit in an int.
 */
using System;

public static class EnumHelper
{
    public static int GetNumberByEnum<T>(T value)
    {
        return Convert.ToInt32(value);
    }

    public static int ToInt(this Enum value)
    {
        return Convert.ToInt32(value);
    }
}
