/*
 * Replaces every {ProgramName} placeholder in text with Program.Name.
 */
namespace Uploadinator
{
    class Str : Strings
    {
        public new static string _(string text) => text.Replace("{ProgramName}", Program.Name);
    }
}
