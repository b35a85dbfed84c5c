/*
 * Picks, from an injected set of retrievals, the one that serves a given commission object type or
 * entity type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.Expressions.Retrievals.Factories
{
	public class RetrievalFactory : Interfaces.IRetrievalFactory
	{
		private readonly IEnumerable<Interfaces.IRetrieval> retrievals;

		public RetrievalFactory(IEnumerable<Interfaces.IRetrieval> retrievals)
		{
			this.retrievals = retrievals;
		}

		/// <summary>
		/// Single throws when no retrieval or more than one matches, so each type must be served by
		/// exactly one registered retrieval.
		/// </summary>
		public Interfaces.IRetrieval GetRetrieval(CommissionObjectType type)
		{
			return retrievals.Single(retrieval => retrieval.CommissionObjectType == type);
		}

		public Interfaces.IRetrieval GetRetrieval(Type type)
		{
			return retrievals.Single(retrieval => retrieval.EntityType == type);
		}
	}
}
