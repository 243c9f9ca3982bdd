/*
 * Holds six built-in source texts for a small C-like language in one static dictionary, keyed by a
 * file name ending in .cpf, which any code can read without creating an instance. Every text
 * declares int variables and pointers up to three levels deep. It then reassigns them and writes
 * through chains of dereferences, including forms such as **(&p1). Names come in pairs at three
 * sizes (simple, medium and complex), each with a _cc and a _wc suffix, and the two texts of a
 * pair match except for one or two statements.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Utilities
{
    /// <summary>
    /// Only the static field is declared, so the texts are reached through PresetFileLibrary.file
    /// and instances carry no state.
    /// </summary>
    public class PresetFileLibrary
    {
        /// <summary>
        /// In each _wc text the differing statements store a value whose pointer depth differs from
        /// the target's declared type. For example, s is int** in the simple texts, so s = r keeps
        /// that depth while s = &amp;r supplies an int***. The readonly modifier stops the field
        /// from being replaced but does not stop entries from being added or removed. The indexer
        /// throws KeyNotFoundException for an absent name, and names must match exactly because the
        /// default string comparer is case-sensitive.
        /// </summary>
        public static readonly Dictionary<string, string> file = new Dictionary<string, string> { 

            {
                "simple_cc.cpf", 
@"int a = 5;
int b = 10;
int c;
int *p;
int *q;
int **r;
int **s;
int ***t;

c = 15;
p = &a;
q = &b;
r = &p;
s = &q;
t = &r;

*p = 20;
*q = 25;
**r = 30;
**s = 35;
***t = 40;
p = &c;
s = r;
t = &s;
"},
            {
                "simple_wc.cpf", 
@"int a = 5;
int b = 10;
int c;
int *p;
int *q;
int **r;
int **s;
int ***t;

c = 15;
p = &a;
q = &b;
r = &p;
s = &q;
t = &r;

*p = 20;
*q = 25;
**r = 30;
**s = 35;
***t = 40;
p = &c;
s = &r;
t = &s;
"},
            { 
                "medium_cc.cpf",
@"// Variable
// declarations
int a = 10;
int b = 20;
int c = 30;
int d = 40;
int e = 50;
int f = 60;
int *p1 = &a;
int *p2 = &b;
int *p3 = &c;
int *p4 = &d;
int *p5 = &e;
int **q1 = &p1;
int **q2 = &p2;
int **q3 = &p3;
int **q4 = &p4;

// modifications
*p1 = 100;
p2 = &e;
p3 = &b;
*p4 = 200;
**q1 = 300;
p5 = &c;
p1 = &d;
**q2 = 400;
q3 = &p5;
*p2 = 500;
**q3 = 600;
q2 = &p3;
**q2 = 700;
p4 = &f;
**q4 = 800;
p1 = &a;
*p5 = 900;
p3 = &e;
p2 = &c;
p5 = &b;
"},
            { 
                "medium_wc.cpf",
@"// Variable
// declarations
int a = 10;
int b = 20;
int c = 30;
int d = 40;
int e = 50;
int f = 60;
int *p1 = &a;
int *p2 = &b;
int *p3 = &c;
int *p4 = &d;
int *p5 = &e;
int **q1 = &p1;
int **q2 = &p2;
int **q3 = &p3;
int **q4 = &p4;

// modifications
*p1 = 100;
p2 = &e;
p3 = &b;
*p4 = 200;
**q1 = 300;
p5 = &c;
p1 = &d;
**q2 = 400;
q3 = &p5;
*p2 = 500;
**q3 = 600;
q2 = &p3;
**q2 = 700;
p4 = &f;
q4 = p1;
p1 = &a;
*p5 = 900;
p3 = &e;
p2 = &c;
p5 = &b;
"},
            { 
                "complex_cc.cpf",
@"
// variable
// declarations
int a = 10;
int b = 20;
int c = 30;
int d = 40;
int e = 50;
int *p1 = &a;
int *p2 = &b;
int *p3 = &c;
int *p4 = &d;
int **q1 = &p1;
int **q2 = &p2;
int **q3 = &p3;
int ***r1 = &q1;
int ***r2 = &q2;
int ***r3 = &q3;
int ***r4 = &q1;

// chaos starts
// here 
*p1 = 100;
**(&p1) = 2100;
p1 = &e;
**(&p2) = 2200;
p2 = &d;
*p3 = 300;
**(&q1) = p2;
**q1 = 500;
**q2 = 600;
r3 = &q2;
**(&q3) = p1;
p4 = &a;
p3 = &b;
***r1 = 800;
q1 = &p4;
**q3 = 700;
p2 = &b;
***r2 = 900;
r1 = &q2;
p1 = &e;
***r3 = 1000;
***r1 = 1300;
**q1 = 1200;
p4 = &c;
r2 = &q3;
r3 = r2;
r4 = r3;
*p1 = 1100;
*p2 = 200;
*p4 = 400;

// even more
// chaos
q2 = &p3;
**q2 = 1400;
***r2 = 1500;
p3 = &d;
q3 = &p2;
***r3 = 1600;
p2 = &c;
p4 = &e;
**q3 = 1700;
r1 = &q1;
**q1 = 1800;
p1 = &b;
p3 = &a;
***r1 = 1900;
r4 = &q3;
p4 = &d;
**q1 = 2000;
p2 = &a;
**(&q2) = p4;
r2 = &q1;
**(&q1) = p3;
**(&q3) = p2;
**(&p3) = 2300;
**(&p4) = 2400;
***r4 = 3200;
**(&p1) = 2500;
**(&p2) = 2600;
"},
            {
                "complex_wc.cpf",
@"
// variable
// declarations
int a = 10;
int b = 20;
int c = 30;
int d = 40;
int e = 50;
int *p1 = &a;
int *p2 = &b;
int *p3 = &c;
int *p4 = &d;
int **q1 = &p1;
int **q2 = &p2;
int **q3 = &p3;
int ***r1 = &q1;
int ***r2 = &q2;
int ***r3 = &q3;
int ***r4 = &q1;

// chaos starts
// here 
*p1 = 100;
**(&p1) = 2100;
p1 = &e;
**(&p2) = 2200;
p2 = &d;
*p3 = 300;
**(&q1) = p2;
**q1 = 500;
**q2 = 600;
r3 = &q2;
**(&q3) = p1;
p4 = &a;
p3 = &b;
***r1 = 800;
q1 = &p4;
**q3 = 700;
p2 = &b;
***r2 = 900;
r1 = &q2;
p1 = &e;
***r3 = 1000;
***r1 = 1300;
**q1 = 1200;
p4 = &c;
**(&r1) = &q3;
r2 = &q3;
r3 = r2;
r4 = r3;
*p1 = 1100;
*p2 = 200;
*p4 = 400;

// even more
// chaos
q2 = &p3;
**q2 = 1400;
***r2 = 1500;
p3 = &d;
q3 = &p2;
***r3 = 1600;
p2 = &c;
p4 = &e;
**q3 = 1700;
r1 = &q1;
**q1 = 1800;
p1 = &b;
**(&r4) = &q1;
p3 = &a;
***r1 = 1900;
r4 = &q3;
p4 = &d;
**q1 = 2000;
p2 = &a;
**(&q2) = p4;
r2 = &q1;
**(&q1) = p3;
**(&q3) = p2;
**(&p3) = 2300;
**(&p4) = 2400;
***r4 = 3200;
**(&p1) = 2500;
**(&p2) = 2600;
"},
        }; 
    }
}
