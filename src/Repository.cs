/*
 * Generic data access over any entity type in the context, handing out composable queries that
 * callers refine before they run.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace System.CQRS.EntityFrameworkCore
{
    public class Repository<T> where T : class
    {
        private readonly DbContext context;

        public Repository(DbContext context)
        {
            this.context = context;
        }

        public IQueryable<T> GetAll()
        {
            return context.Set<T>();
        }

        public IQueryable<T> GetAllIncluding(params Expression<Func<T, object>>[] propertySelectors)
        {
            // Folds one Include per selector onto the base set; with no selectors the result is
            // the same as GetAll.
            return propertySelectors.Aggregate(GetAll(), (query, propertySelector) => query.Include(propertySelector));
        }
    }
}

namespace System.CQRS.EntityFrameworkCore.Model
{
    public abstract class Entity
    {
        public int Id { get; set; }
    }
}
