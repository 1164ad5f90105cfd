/*
 * Imports a downloaded pack file into the local tables and offers simple lookups of studies and
 * cards. A BinaryFormatter reads a sharedLib.Pack from the stream, and PackBinder limits which
 * types the file may name. The pack row is written first, its new identity links each card to it,
 * and the pack is saved again at the end. The formatter and crud objects are created once in the
 * constructor and are shared by every call on the instance, including the ones that run through
 * Task.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using flash.Model.Table;
using sharedLib;
using flash.Model.Crud;
using System.Threading.Tasks;

namespace flash.bll
{
    public class dataImporter
    {
        /// <summary>
        /// The constructor sets this formatter's Binder, so each Deserialize call resolves types
        /// through PackBinder.
        /// </summary>
        BinaryFormatter bin;
        PackCrud pc;
        CardCrud cc;
        StudyCrud sc;

       public dataImporter()
        {
            bin = new BinaryFormatter();
            bin.Binder = new PackBinder();
            pc = new PackCrud();
            cc = new CardCrud();
            sc = new StudyCrud();
        }

        ~dataImporter()
        {
            bin = null;
            pc = null;
            cc = null;
        }

        /// <summary>
        /// Runs the whole import on a thread-pool thread. Exceptions from deserializing or saving
        /// surface when the task is awaited.
        /// </summary>
        public Task insertPackToDBAsync(Stream inputStream, byte[] pic, string title, string description, int packId)
        {
            return Task.Run(() => insertPackToDB(inputStream, pic, title, description, packId));
        }

        public void insertPackToDB(Stream inputStream, byte[] pic,string title,string description,int packId)
        {           
            // Throws InvalidCastException if the root object in the stream is not a
            // sharedLib.Pack.
            sharedLib.Pack _pack = (sharedLib.Pack)bin.Deserialize(inputStream);//pack info kole backup

            //save pack
            Model.Table.Pack _pk = new Model.Table.Pack();
            _pk.name = title;
            _pk.description = description;
            _pk.globalId = packId;
            _pk.img = pic;
            // The card count comes from the deserialized list before any card is written. An empty
            // list gives a pack with zero cards and no card rows.
            _pk.cardsCount = _pack.Cards.Count;
            pc.Add(_pk);

            // This identity becomes Pack_Id on every card, so it must be read after pc.Add and
            // before the loop.
            int lastIdentity = pc.GetLastIdentity();

            foreach (sharedLib.Card item in _pack.Cards)
            {
                //save cards
                Model.Table.Card card = new Model.Table.Card();
                card.favorite = false;               
                card.globalId = item.uniqId;
                // Each field is copied only when the source value is non-null, so missing question
                // and answer parts keep the new card's own defaults.
                if (item.javab != null)
                {
                    card.javab = item.javab;
                }
                if (item.javabAx != null)
                {
                    card.javabAx = item.javabAx;
                }
                if (item.javabAx2 != null)
                {
                    card.javabAx2 = item.javabAx2;
                }
                if (item.javabAx3 != null)
                {
                    card.javabAx3 = item.javabAx3;
                }
                if (item.javabAx4 != null)
                {
                    card.javabAx4 = item.javabAx4;
                }
                if (item.javabAx5 != null)
                {
                    card.javabAx5 = item.javabAx5;
                }
                card.Pack_Id = lastIdentity;
                if (item.soal != null)
                {
                    card.soal = item.soal;
                }
                if (item.soalAx != null)
                {
                    card.soalAx = item.soalAx;
                }
                if (item.soalAx2 != null)
                {
                    card.soalAx2 = item.soalAx2;
                }
                if (item.soalAx3 != null)
                {
                    card.soalAx3 = item.soalAx3;
                }
                if (item.soalAx4 != null)
                {
                    card.soalAx4 = item.soalAx4;
                }
                if (item.soalAx5 != null)
                {
                    card.soalAx5 = item.soalAx5;
                }
                // The card's tags are passed as a list, or null when it has none.
                cc.Add(card, item.tags != null ? item.tags.ToList() : null, false);              
            }
            // All cards are saved in one call after the loop, and the pack row is updated only
            // after that.
            cc.save();
            pc.Update(_pk);
        }

        public List<Study> getStudyes()
        {
            return sc.Select().ToList();
        }

        public Model.Table.Card getCardById(int id)
        {
            // Returns the first card with the matching Id, or the default value when no card
            // matches.
            return cc.Where(p => p.Id == id).FirstOrDefault();
        }

        // Only lets pack files name the shared pack types and plain system types, generic
        // arguments included.
        private sealed class PackBinder : SerializationBinder
        {
            /// <summary>
            /// Returning null lets the formatter use its default lookup for an allowed type.
            /// Throwing stops the whole Deserialize call.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the simple assembly name is compared, so version, culture and key parts of
                // assemblyName are ignored.
                string asm = new AssemblyName(assemblyName).Name;
                // Any type from the assembly that defines sharedLib.Pack is allowed.
                if (asm == typeof(sharedLib.Pack).Assembly.GetName().Name)
                {
                    return null;
                }
                if (asm == "mscorlib" && typeName != "System.DelegateSerializationHolder")
                {
                    // Strips the generic arity and arguments, so
                    // "System.Collections.Generic.List`1[[sharedLib.Card, sharedLib]]" becomes
                    // "System.Collections.Generic.List" with namespace
                    // "System.Collections.Generic".
                    string name = typeName.Split('`', '[')[0];
                    int dot = name.LastIndexOf('.');
                    string ns = dot < 0 ? "" : name.Substring(0, dot);
                    if (ns == "System" || ns == "System.Collections.Generic")
                    {
                        // A generic type's arguments, bare or as [name, assembly], pass this same check.
                        for (int i = name.Length, depth = 0, start = 0; i < typeName.Length; i++)
                        {
                            char c = typeName[i];
                            if (depth == 1 && (c == ',' || c == ']'))
                            {
                                string arg = typeName.Substring(start, i - start).Trim();
                                bool qualified = arg.StartsWith("[");
                                // Removes the outer brackets of a qualified argument.
                                if (qualified) arg = arg.Substring(1, arg.Length - 2);
                                // The search for a comma starts after the last ']' in the
                                // argument, so commas inside a nested generic argument are not
                                // taken as the assembly separator.
                                int comma = qualified ? arg.IndexOf(',', arg.LastIndexOf(']') + 1) : -1;
                                string argAssembly = comma < 0 ? assemblyName : arg.Substring(comma + 1).Trim();
                                // The recursive call throws for a disallowed argument. Its return
                                // value is not used. A bare argument is checked against the outer
                                // type's assembly.
                                if (arg.Length > 0) BindToType(argAssembly, comma < 0 ? arg : arg.Substring(0, comma));
                                start = i + 1;
                            }
                            if (c == '[' && depth++ == 0) start = i + 1;
                            if (c == ']') depth--;
                        }
                        return null;
                    }
                }
                // Reached for types outside both allowed sets, and for
                // System.DelegateSerializationHolder.
                throw new SerializationException("Unexpected type in pack file: " + typeName);
            }
        }
    }
}
