// Stand-in for the CellSpacePartitionLib library (not served here): a grid of cells over a world rectangle
// that keeps moving entities by cell, for nearest-neighbour queries.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CellSpacePartitionLib
{
    public interface IMovingEntity
    {
        Vector2 Position { get; }
    }

    public struct RectangleF
    {
        public RectangleF(Vector2 position, Vector2 size)
        {
            Position = position;
            Size = size;
        }

        public Vector2 Position { get; }
        public Vector2 Size { get; }
        public Vector2 Center => Position + Size / 2f;
    }

    public class CellSpacePartition<T> where T : class, IMovingEntity
    {
        readonly float cellSize;
        readonly int cellsX, cellsY;
        readonly List<T>[] cells;
        readonly Dictionary<T, int> cellOf = new Dictionary<T, int>();

        /// <summary>cellsX by cellsY square cells of cellSize, from position; entities outside go to the edge cells.</summary>
        public CellSpacePartition(Vector2 position, float cellSize, int cellsX, int cellsY)
        {
            this.cellSize = cellSize;
            this.cellsX = cellsX;
            this.cellsY = cellsY;
            CellSpace = new RectangleF(position, new Vector2(cellSize * cellsX, cellSize * cellsY));
            cells = new List<T>[cellsX * cellsY];
            for (var i = 0; i < cells.Length; i++)
            {
                cells[i] = new List<T>();
            }
        }

        /// <summary>The world rectangle the cells cover.</summary>
        public RectangleF CellSpace { get; }

        int CellX(float x) => Math.Clamp((int)Math.Floor((x - CellSpace.Position.X) / cellSize), 0, cellsX - 1);
        int CellY(float y) => Math.Clamp((int)Math.Floor((y - CellSpace.Position.Y) / cellSize), 0, cellsY - 1);
        int CellIndex(Vector2 position) => CellY(position.Y) * cellsX + CellX(position.X);

        public void Add(T entity)
        {
            lock (cells)
            {
                var index = CellIndex(entity.Position);
                cellOf[entity] = index;
                cells[index].Add(entity);
            }
        }

        public void Remove(T entity)
        {
            lock (cells)
            {
                if (cellOf.Remove(entity, out var index))
                {
                    cells[index].Remove(entity);
                }
            }
        }

        /// <summary>Moves the entity to the cell of its current position.</summary>
        public void Update(T entity)
        {
            lock (cells)
            {
                var index = CellIndex(entity.Position);
                if (cellOf.TryGetValue(entity, out var old) && old != index)
                {
                    cells[old].Remove(entity);
                    cells[index].Add(entity);
                    cellOf[entity] = index;
                }
            }
        }

        /// <summary>The entity nearest the position within the radius, or null.</summary>
        public T NearestNeighbor(Vector2 position, float radius)
        {
            T nearest = null;
            var best = radius * radius;
            lock (cells)
            {
                for (var y = CellY(position.Y - radius); y <= CellY(position.Y + radius); y++)
                {
                    for (var x = CellX(position.X - radius); x <= CellX(position.X + radius); x++)
                    {
                        foreach (var entity in cells[y * cellsX + x])
                        {
                            var distance = Vector2.DistanceSquared(entity.Position, position);
                            if (distance <= best)
                            {
                                best = distance;
                                nearest = entity;
                            }
                        }
                    }
                }
            }
            return nearest;
        }
    }
}
