/*
 * Seven label formats from WindowAlias at 0 to SourceAliasCustomText at 6.
 */
namespace ObsaLix.Core.Model
{
    public enum LabelFormat
    {
        WindowAlias = 0,
        CustomText,
        SourceAlias,
        WindowAliasSourceAlias,
        CustomTextSourceAlias,
        SourceAliasWindowAlias,
        SourceAliasCustomText
    }
}
