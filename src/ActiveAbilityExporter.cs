/*
 * Turns a map of ability types to abilities into indented key:value text and returns it as a
 * string. StartExport owns the writer and AbilityWrite fills it with an "AA:" header, then one
 * block per entry in the dictionary's enumeration order.
 */
using System.Collections.Generic;
using System.IO;

public static class ActiveAbilityExporter
{
    public static string StartExport(IDictionary<EAbilityType, ActiveAbility> abilities)
    {
        var result = string.Empty;
        using (var sw = new StringWriter())
        {
            AbilityWrite(sw, abilities);
            // The text is copied out before the using block disposes the writer.
            result = sw.ToString();
        }

        return result;
    }

    static void AbilityWrite(StringWriter sw, IDictionary<EAbilityType, ActiveAbility> abilities)
    {
        sw.WriteLine("AA:");
        foreach (var a in abilities)
        {
            var ability = a.Value;
            sw.WriteLine(" " + a.Key + ":");
            // Only the title and both descriptions go through CUtils.SanitiseString; the cost,
            // graphic and PC button fields are written as their raw ToString output.
            sw.WriteLine("  aa_title:{0}",CUtils.SanitiseString(ability.aaTitle));
            sw.WriteLine("  aa_description:{0}",CUtils.SanitiseString(ability.aaDescription));
            sw.WriteLine("  aa_cost:{0}",ability.aaCost);
            sw.WriteLine("  aa_graphic:{0}",ability.aaGraphic);
            sw.WriteLine("  aa_description_pc:{0}", CUtils.SanitiseString(ability.aaDescriptionPc));
            sw.WriteLine("  aa_graphic_pc:{0}", ability.aaGraphicPc);
            sw.WriteLine("  aa_normal_pc:{0}", ability.aaNormalPc);
            sw.WriteLine("  aa_hover_pc:{0}", ability.aaHoverPc);
            sw.WriteLine("  aa_clicked_pc:{0}", ability.aaClickedPc);
            sw.WriteLine("  aa_disabled_pc:{0}", ability.aaDisabledPc);
            sw.WriteLine("  aa_key_pc:{0}", ability.aaKeyPc);
            sw.WriteLine(" ");
        }
        sw.WriteLine(" ");
    }
}
