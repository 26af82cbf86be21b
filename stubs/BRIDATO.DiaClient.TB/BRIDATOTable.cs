// Replacement for the vendor's table classes (BRIDATO.DiaClient.TB): one generic row mapping.
// A record BRIDATOEnrXxx is stored in table `xxx`; each settable property is the column of the same
// name. A property whose type is another record holds that record's key (idId, else sCode) and is
// loaded from its own table. Values always travel as parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using BRIDATO.SQL;

namespace BRIDATO.DiaClient.TB
{
    public partial class BRIDATOTable<T> where T : class, new()
    {
        protected readonly BRIDATOBddMySQLCnx cnx;

        public List<T> enregistrements { get; protected set; } = new List<T>();

        public BRIDATOTable(BRIDATOBddMySQLCnx cnx) { this.cnx = cnx; }

        public static string NomTable => BRIDATOMappage.NomTable(typeof(T));

        /// <summary>Loads the row whose key is <paramref name="cle"/> into enregistrements.</summary>
        public void SelectUnEnregistrement(object cle, bool? avecLiens = null)
        {
            enregistrements = Select(BRIDATOMappage.Cle(typeof(T)).Name + "=@p0", cle);
        }

        public T Lire(object cle) => Select(BRIDATOMappage.Cle(typeof(T)).Name + "=@p0", cle).FirstOrDefault();

        /// <summary>Rows matching an SQL condition on this table's columns (null: all rows).</summary>
        public List<T> Select(string condition = null, params object[] args)
        {
            DataTable dt = cnx.Select("SELECT * FROM `" + NomTable + "`" + (condition == null ? "" : " WHERE " + condition), args);
            return dt.Rows.Cast<DataRow>().Select(r => (T)BRIDATOMappage.Lire(cnx, typeof(T), r, 2)).ToList();
        }

        /// <summary>Rows whose columns equal every non-null value of <paramref name="exemple"/> (query by example).</summary>
        public List<T> SelectParExemple(T exemple)
        {
            var cond = new List<string>();
            var args = new List<object>();
            foreach (PropertyInfo p in BRIDATOMappage.Colonnes(typeof(T)))
            {
                object v = BRIDATOMappage.ValeurColonne(p, exemple);
                if (v == null || Equals(v, BRIDATOMappage.Defaut(p.PropertyType))) continue;
                cond.Add(p.Name + "=@p" + args.Count);
                args.Add(v);
            }
            return Select(cond.Count == 0 ? null : string.Join(" AND ", cond), args.ToArray());
        }

        /// <summary>Inserts the record, or updates it when its key is already stored; gives back the key.</summary>
        public object Sauver(T enr)
        {
            PropertyInfo cle = BRIDATOMappage.Cle(typeof(T));
            object vcle = cle.GetValue(enr);
            var cols = BRIDATOMappage.Colonnes(typeof(T)).Where(p => !(p == cle && cle.Name == "idId" && Convert.ToInt64(vcle) == 0)).ToList();
            object[] vals = cols.Select(p => BRIDATOMappage.ValeurColonne(p, enr)).ToArray();
            string sql = "INSERT INTO `" + NomTable + "` (" + string.Join(",", cols.Select(c => c.Name)) + ") VALUES ("
                + string.Join(",", cols.Select((c, i) => "@p" + i)) + ") ON DUPLICATE KEY UPDATE "
                + string.Join(",", cols.Select(c => c.Name + "=VALUES(" + c.Name + ")"));
            cnx.Execute(sql, vals);
            if (cle.Name == "idId" && Convert.ToInt64(vcle) == 0)
            {
                cle.SetValue(enr, Convert.ChangeType(cnx.DernierId(), cle.PropertyType));
            }
            return cle.GetValue(enr);
        }

        public int Supprimer(object cle) => cnx.Execute("DELETE FROM `" + NomTable + "` WHERE " + BRIDATOMappage.Cle(typeof(T)).Name + "=@p0", cle);
    }

    public static class BRIDATOMappage
    {
        public static string NomTable(Type t)
        {
            string n = t.Name;
            foreach (string prefixe in new[] { "BRIDATOEnr", "BRIDATOModele", "BRIDATO" })
            {
                if (n.StartsWith(prefixe)) { n = n.Substring(prefixe.Length); break; }
            }
            return n.ToLowerInvariant();
        }

        public static bool EstEnregistrement(Type t) => t.IsClass && t != typeof(string) && t.Name.StartsWith("BRIDATOEnr");

        public static IEnumerable<PropertyInfo> Colonnes(Type t) =>
            t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
             .Where(p => p.CanWrite && p.CanRead && p.GetIndexParameters().Length == 0 && (EstSimple(p.PropertyType) || EstEnregistrement(p.PropertyType)));

        public static PropertyInfo Cle(Type t) => t.GetProperty("idId") ?? t.GetProperty("sCode") ?? Colonnes(t).First();

        public static bool EstSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(byte[]);
        }

        public static object Defaut(Type t) => t.IsValueType && Nullable.GetUnderlyingType(t) == null ? Activator.CreateInstance(t) : null;

        /// <summary>The value stored in the column: a linked record is stored by its key.</summary>
        public static object ValeurColonne(PropertyInfo p, object enr)
        {
            object v = p.GetValue(enr);
            if (v != null && EstEnregistrement(p.PropertyType))
            {
                v = Cle(p.PropertyType).GetValue(v);
            }
            if (v is Enum) v = Convert.ToInt32(v);
            return v;
        }

        public static object Lire(BRIDATOBddMySQLCnx cnx, Type t, DataRow r, int profondeur)
        {
            object enr = Activator.CreateInstance(t);
            foreach (PropertyInfo p in Colonnes(t))
            {
                if (!r.Table.Columns.Contains(p.Name) || r[p.Name] == DBNull.Value) continue;
                object v = r[p.Name];
                if (EstEnregistrement(p.PropertyType))
                {
                    if (profondeur <= 0) continue;
                    Type lie = p.PropertyType;
                    DataTable dt = cnx.Select("SELECT * FROM `" + NomTable(lie) + "` WHERE " + Cle(lie).Name + "=@p0", v);
                    if (dt.Rows.Count > 0) p.SetValue(enr, Lire(cnx, lie, dt.Rows[0], profondeur - 1));
                    continue;
                }
                p.SetValue(enr, Convertir(v, p.PropertyType));
            }
            return enr;
        }

        public static object Convertir(object v, Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt32(v));
            if (t == typeof(byte[])) return v;
            if (t == typeof(bool)) return Convert.ToBoolean(Convert.ToInt32(v));
            return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
