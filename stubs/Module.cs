// Stand-in for the string table that the code hides its own strings behind. It decodes nothing:
// each call returns a placeholder made from the method's letter and the id, never the real text.
// Every placeholder has the same length, so code that indexes one by another's length stays in range.
internal static class Module
{
    private static T Placeholder<T>(char letter, int id) => (T)(object)string.Format("{0}_{1:X8}", letter, id);

    internal static T o<T>(int id) => Placeholder<T>('o', id);
    internal static T p<T>(int id) => Placeholder<T>('p', id);
    internal static T q<T>(int id) => Placeholder<T>('q', id);
    internal static T r<T>(int id) => Placeholder<T>('r', id);
    internal static T s<T>(int id) => Placeholder<T>('s', id);
}

// The same string table under its other name, pointed at Module.
internal static class _MvCJtB8XhBjHvjMatiAIwv2g_uzd
{
    internal static T p<T>(int id) => Module.p<T>(id);
    internal static T q<T>(int id) => Module.q<T>(id);
    internal static T r<T>(int id) => Module.r<T>(id);
    internal static T s<T>(int id) => Module.s<T>(id);
}
