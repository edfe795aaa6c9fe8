/*
 * Draws the relationships between pairs of chart elements that the view type selects. A flag table
 * first marks each relation category used by the configured relationship types. Each unordered
 * pair of related elements present in the chart is then checked in every marked category. A
 * relationship is drawn by itself when it is drawable and its type is configured.
 */
using System;
using System.Drawing.Drawing2D;

using Evroren.Base.Astro;
using Evroren.Base.Common;
using Evroren.Base.Sys;
using Evroren.Base.Gui;
using Evroren.Standard.Gui;

//		Plugin.cs
//			ChartRelations
//				<= ChartRing

namespace Evroren.Standard.Gui {
[OptionsAttribute("Look")]
public class ChartRelations : ChartRing {

public float LineWidth;
public bool DashLine = false;

public override void Draw(ChartView view) {

	// Nothing is drawn when relations are switched off for this view type.
	if (!view.Type.Relations) return;

    // create table of relationship types present in this chart
	bool[] useRelationship = new bool[RelationType.TypeCount];

	// Flags are indexed by category, so several relationship types in one category mark it only
	// once.
	foreach (RelationshipType rtype in view.Type.Relationships.Types)
		useRelationship[rtype.Category.TypeIndex] = true;

	for (int i = 0; i < view.Type.RelatedElements.TypeCount; i++) {
		ElementType et1 = view.Type.RelatedElements.GetType(i);

		if (view.Type.Elements.ContainsType(et1)) {
			Element e1 = view.CurHoroscope.GetElement(et1);

			// Starting at i+1 visits each pair once and never pairs an element with itself; three
			// elements give pairs (0,1), (0,2) and (1,2).
			for (int j = i+1; j < view.Type.RelatedElements.TypeCount; j++) {
				ElementType et2 = view.Type.RelatedElements.GetType(j);

				if (view.Type.Elements.ContainsType(et2)) {
					Element e2 = view.CurHoroscope.GetElement(et2);

					for (int rt = 0; rt < useRelationship.Length; rt++) {
						if (useRelationship[rt]) {
							Relationship relation = view.CurHoroscope.GetRelation(rt).GetRelationship(e1, e2);
		
							// Skips missing, non-drawable, untyped or unselected relationships.
							if (relation != null && relation is IChartRelation && relation.Type != null &&
								view.Type.Relationships.ContainsType(relation.Type))
								((IChartRelation) relation).Draw(view, this);
						}
					}
				}
			}
		}
	}
}
} // class ChartRelations

} // namespace Evroren.Standard.Gui
