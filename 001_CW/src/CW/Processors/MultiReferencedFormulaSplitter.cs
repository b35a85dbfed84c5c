/*
 * Expands one formula into one copy per row referenced from the given row, replacing bracketed
 * tokens of the form [Entity.Field] with that row's field values. SplitFormula walks a fixed list
 * of entity types. For each type mentioned in the input formula, every formula produced so far
 * goes through SplitFormulaIfRequired, which asks the retrieval factory for the rows of that
 * entity linked to the row and fans the formula out once per retrieved row. UpdateFormula then
 * fills in values field by field, recursing until no token of that entity remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.CW.Processors.Interfaces;
using AdvancedCommission.Expressions.Retrievals.Interfaces;
using PX.Common;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CM;
using PX.Objects.Common.Extensions;
using PX.Objects.CT;
using PX.Objects.IN;
using PX.Objects.PM;
using PX.Objects.SO;
using ARTran = PX.Objects.AR.ARTran;

namespace AdvancedCommission.CW.Processors
{
    public class MultiReferencedFormulaSplitter : IMultiReferencedFormulaSplitter
    {
        private readonly IRetrievalFactory factory;

        public MultiReferencedFormulaSplitter(IRetrievalFactory factory)
        {
            this.factory = factory;
        }

        /// <summary>
        /// Only entity types in this list are substituted; tokens naming any other type stay in the
        /// formula text. A new list is built on each read.
        /// </summary>
        private static IEnumerable<Type> Entities => new List<System.Type>
        {
            typeof(SOOrder),
            typeof(SOLine),
            typeof(InventoryItem),
            typeof(PX.Objects.AR.Customer),
            typeof(ARInvoice),
            typeof(ARTran),
            typeof(PX.Objects.IN.INItemClass),
            typeof(PMProject),
            typeof(PMTask),
            typeof(Contract),
            typeof(ContractDetail),
        };
        
        public IEnumerable<string> SplitFormula(string formula, object row, PXGraph graph)
        {
            var formulas = new List<string>(formula.SingleToList());
            
            foreach (var entity in Entities)
            {
                // The prefix, e.g. "[SOLine.", is checked against the original input formula, not
                // against the formulas already produced.
                var prefix = $"[{entity.Name}.";
                var cache = graph.Caches[entity];
                if(formula.Contains(prefix))
                {
                   var updatedFormulas = new List<string>();
                   formulas.ForEach(parsedFormula => SplitFormulaIfRequired(row, cache, entity, updatedFormulas, parsedFormula));
                   // The working list is replaced wholesale, so a formula that matches no field of
                   // this entity, or whose retrieval yields null, is not carried into the new
                   // list.
                   formulas = updatedFormulas;
                }
            }

            return formulas;
        }

        private void SplitFormulaIfRequired(object row, PXCache cache, Type entity, List<string> updatedFormulas, string parsedFormula)
        {
            // Only the first matching field starts the substitution; UpdateFormula picks up the
            // remaining fields of the same entity.
            GetFields(cache, entity).Where(parsedFormula.Contains).Take(1).ForEach(field => SplitFormulaForTheField(row, field, entity, cache, updatedFormulas, parsedFormula));
        }

        private void SplitFormulaForTheField(object row, string field, Type entity, PXCache cache, ICollection<string> updatedFormulas,
            string parsedFormula)
        {
            if(!parsedFormula.Contains(field)) return;
            
            var result = factory.GetRetrieval(entity)?.Retrieve(null, null, row);
            // An enumerable result forks the formula once per referenced row, so two SOLine rows
            // turn "[SOLine.OrderQty] * 2" into two formulas. A single non-null row yields one
            // formula, and null adds nothing.
            switch (result)
            {
                case System.Collections.IEnumerable results:
                    foreach (var reference in results)
                    {
                        UpdateFormula(cache, field, reference, updatedFormulas, parsedFormula);
                    }
                    break;
                case not null:
                    UpdateFormula(cache, field, result, updatedFormulas, parsedFormula);
                    break;
            }
        }

        private static void UpdateFormula(PXCache cache, string field, object referencedRow, 
            ICollection<string> updatedFormulas, string parsedFormula)
        {
            var value = GetFieldValue(cache, field, referencedRow);
            // Numeric values are inlined bare and anything else in single quotes: 12.5 stays 12.5,
            // ABC becomes 'ABC', and null becomes ''.
            var valueFormatted = decimal.TryParse(value?.ToString(), out var number) ? $"{number}" : $"'{value}'";
            var updatedFormula = parsedFormula.Replace(field, valueFormatted);
            // Recursion stays on the same referenced row until no field token of the cache's item
            // type remains, so every field in one output formula is filled from a single row.
            var nextField = GetFields(cache, cache.GetItemType()).FirstOrDefault(updatedFormula.Contains);
            if (nextField is null) updatedFormulas.Add(updatedFormula);
            else UpdateFormula(cache, nextField, referencedRow, updatedFormulas, updatedFormula);
        }

        private static IEnumerable<string> GetFields(PXCache cache, Type entity)
        {
            return new List<string>(cache.Fields)
                .Select(fieldName => $"[{entity.Name}.{fieldName}]");
        }
        
        private static object GetFieldValue(PXCache cache, string field, object row)
        {
            // "[SOLine.OrderQty]" is stripped to "SOLine.OrderQty" and split on '.', so index 1 is
            // the field name passed to GetValueExt.
            var split = field.Replace("[", string.Empty).Replace("]", string.Empty).Split('.');
            return cache.GetValueExt(row, split[1]);
        }
    }
}
