/*
 * Plain id and name pairs that the product helpers return, so callers get values that outlive the
 * query: a feature, a group, a simple custom-field value and a base price list. subPW is built
 * inside a query that ends in Distinct, so two items with the same ID and Nazwa are equal.
 */
namespace NexoHelperClass.Core
{
    public class subCecha
    {
        public subCecha(int id, string nazwa)
        {
            ID = id;
            Nazwa = nazwa;
        }
        public int ID { get; set; }
        public string Nazwa { get; set; }
    }

    public class subGrupa
    {
        public subGrupa(int id, string nazwa)
        {
            ID = id;
            Nazwa = nazwa;
        }
        public int ID { get; set; }
        public string Nazwa { get; set; }
    }

    public class subPW
    {
        public int ID { get; set; }
        public string Nazwa { get; set; }

        public override bool Equals(object obj)
        {
            var inny = obj as subPW;
            return inny != null && inny.ID == ID && inny.Nazwa == Nazwa;
        }

        public override int GetHashCode()
        {
            return ID ^ (Nazwa ?? "").GetHashCode();
        }
    }

    public class subNexoPoziomCenowy
    {
        public int ID { get; set; }
        public string Nazwa { get; set; }
    }
}
