/*
 * Runs a garbage-collector demo chosen by the first command-line argument, or a weak-reference
 * test when that argument is missing or unknown. The demos allocate objects, force collections and
 * print survival, generations or field addresses; two of them loop forever.
 */
using System;

namespace ConsoleApplication1
{
    class Program
    {
        static void Main(string[] args)
        {
            // No argument gives null, which matches no case and so runs the weak-reference test.
            switch (args.Length > 0 ? args[0] : null)
            {
                case "GenerationFun": GenerationFun(); return;
                case "Generations": Generations(); return;
                case "GenerateObjects": GenerateObjects(); return;
                case "NativeTypes": NativeTypes(); return;
            }

            // Only the weak reference points to the new object, so the forced collection may
            // reclaim it.
            var weakRef = new WeakReference(new object());

            GC.Collect();

            Console.WriteLine("Noch am leben? {0}", weakRef.IsAlive);
            Console.ReadLine();

            var o = weakRef.Target;

            Console.WriteLine("Object is null {0}", o == null);
            Console.ReadLine();
        }

        static void GenerationFun()
        {
            Console.WriteLine("lets play");
            Console.ReadLine();

            var objs = new object[1000000];
            var random = new Random();
            while (true)
            {
                // Each store drops the object previously in that slot, so objects die at random
                // ages.
                objs[random.Next(objs.Length)] = new object();
            }
        }

        static void Generations()
        {
            var obj = new myObject();
            // A new object starts in generation 0 and moves up one generation per collection it
            // survives.
            Console.WriteLine(GC.GetGeneration(obj));
            Console.ReadLine();
            GC.Collect();
            Console.WriteLine(GC.GetGeneration(obj));
            Console.ReadLine();
            GC.Collect();
            Console.WriteLine(GC.GetGeneration(obj));
            Console.ReadLine();
            GC.Collect();
            // An object never passes the oldest generation, so this prints 2 again.
            Console.WriteLine(GC.GetGeneration(obj));
            obj = null;
        }

        static void GenerateObjects()
        {
            var i = 0;
            while (true)
            {
                // The finalizer means each discarded instance waits for finalization before its
                // memory is freed.
                new myObject();
                i++;
                if (i % 1000000 == 0)
                    Console.Write(".");
            }
        }

        static void NativeTypes()
        {
            for (var i = 0; i < 32000; i++)
            {
                new GcDataTypes();
            }
        }
    }

    class myObject
    {
        ~myObject()
        {
        }
    }

    class GcDataTypes
    {
        int data;
        long _;
        long __;
        long ___;
        long ____;
        long _____;
        long ______;
        long _______;
        long ________;

        public unsafe GcDataTypes()
        {
            // fixed pins the object so its address cannot move while it is printed.
            fixed(int* ptr = &data)
            {
                Console.WriteLine((long)ptr);
            }
        }
    }
}
