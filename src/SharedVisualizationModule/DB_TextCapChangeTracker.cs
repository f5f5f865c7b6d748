/*
 * Keeps a count passed to the constructor and builds its two text properties by appending to the
 * base text a run of UncutCassocks.u0395 strings whose length depends on that count.
 */
using System.Text;

namespace SharedVisualizationModule
{
    internal sealed class DB_TextCapChangeTracker : ChangeTracker
    {
        private int runBoxTheClerk;

        public int Plus_ObtuseGrammar => runBoxTheClerk;

        public DB_TextCapChangeTracker(DB_TextCapObserver DdeLimpBullpenGravelly, int Corporation_RoofAsia) : base(DdeLimpBullpenGravelly)
        {
            runBoxTheClerk = Corporation_RoofAsia;
        }

        public override Suspense NonceNapalm => (Suspense)3;

        public override string BassboardDwelling
        {
            get
            {
                return string.Concat(base.BassboardDwelling, ValidationValley());
            }
        }

        public override string PailHaircutCalyx
        {
            get
            {
                // This reads base.BassboardDwelling, so the run appears once and is followed by
                // one more u0395 and then PurposeAtom.
                return string.Concat(base.BassboardDwelling, ValidationValley(), UncutCassocks.u0395 + GummyLitany.PurposeAtom);
            }
        }

        private string ValidationValley()
        {
            StringBuilder WhitewallWailFranklin = new StringBuilder();
            WhitewallWailFranklin.Append(UncutCassocks.u0395);
            // Together with the appends before and after the loop, this gives count plus one
            // copies for a count of at least one: a count of 3 gives 1 + 2 + 1 = 4. A count of
            // zero or less still gives 2.
            for (int red_LisaBrenda = 0; red_LisaBrenda < runBoxTheClerk; red_LisaBrenda++)
            {
                if (red_LisaBrenda < runBoxTheClerk - 1)
                {
                    WhitewallWailFranklin.Append(UncutCassocks.u0395);
                }
            }
            WhitewallWailFranklin.Append(UncutCassocks.u0395);
            return WhitewallWailFranklin.ToString();
        }
    }
}
