#!/usr/bin/env python3
"""Writes each library's record header from the C# records, and RecordFields.h with the runs
of fields that the records of more than one library share (each written once there).

The single player records (src/SPDiseaseData.cs, src/SPLocalDiseaseData.cs,
src/SPCountryData.cs) go to PlagueRecords.h, the co-op records (src/CoopDiseaseData.cs,
src/CoopLocalDiseaseData.cs, src/CoopCountryData.cs) to CoopRecords.h, the versus records
(MPDiseaseData in src/MPDiseaseExternal.cs, src/MPLocalDiseaseData.cs, src/MPCountryData.cs) to
PlagueRecordsMP.h; RecordLayout.c, built into each library, gives their size and field offsets.
They are passed to the libraries by address, so the C structs must have
the same fields in the same order with the same types. Run this after changing a record:

    python3 native/gen_records.py

Each public field declared in a record class becomes a struct member: int, enums and the
int-backed flags as int32_t, long as int64_t, float and double as themselves, the co-op
country's inline id as 64 UTF-16 units. Properties take no space and are skipped. The layout
tests (tests/Game.Tests/SimulationTests.cs, CoopSimulationTests.cs, VersusSimulationTests.cs) compare the size and every
field offset with the C# side.
"""
import os
import re

HERE = os.path.dirname(os.path.abspath(__file__))
SRC = os.path.join(HERE, "..", "src")

LIBRARIES = [
    # (header, guard, records as (C# file, C# class = C struct, record number used by RecordSize /
    #  RecordFieldOffset))
    ("PlagueRecords.h", "PLAGUE_RECORDS_H", [
        ("SPDiseaseData", "SPDiseaseData", 0),
        ("SPLocalDiseaseData", "SPLocalDiseaseData", 1),
        ("SPCountryData", "SPCountryData", 2),
    ]),
    ("CoopRecords.h", "COOP_RECORDS_H", [
        ("CoopDiseaseData", "CoopDiseaseData", 0),
        ("CoopLocalDiseaseData", "CoopLocalDiseaseData", 1),
        ("CoopCountryData", "CoopCountryData", 2),
    ]),
    ("PlagueRecordsMP.h", "PLAGUE_RECORDS_MP_H", [
        ("MPDiseaseExternal", "MPDiseaseData", 0),
        ("MPLocalDiseaseData", "MPLocalDiseaseData", 1),
        ("MPCountryData", "MPCountryData", 2),
    ]),
]

# The fewest fields a shared run has.
MIN_RUN = 6

C_TYPES = {"int": "int32_t", "long": "int64_t", "float": "float", "double": "double"}

# Fixed blocks held inline: C type and array length.
ARRAYS = {"CoopCountryData.IdChars": ("uint16_t", "[64]")}

# The enums the records hold; all are plain C# enums with int as the underlying type.
ENUMS = {
    "Disease.EDiseaseType", "Disease.EVaccineProgressStage", "Disease.EGenericDiseaseFlag",
    "Disease.ECureScenario", "Country.EFortState", "Country.EGenericCountryFlag",
    "EApeLabState", "EApeColonyState", "ECastleState", "ECoopLabState",
}

FIELD = re.compile(r"^(\t|    )public ([A-Za-z.]+) ([_A-Za-z0-9]+)( = [^;]*)?;\s*$")


def fields_of(cs_file, cs_class):
    """The fields of the class, from its "class" line to the closing brace at the line start,
    after those of the record it derives from (in src/ under the base's name)."""
    with open(os.path.join(SRC, cs_file + ".cs"), encoding="utf-8-sig") as f:
        lines = f.read().splitlines()
    start = [i for i, line in enumerate(lines) if line.split(" : ")[0] == "public class " + cs_class][0]
    base = lines[start].split(" : ")[1:]
    fields = fields_of(base[0], base[0]) if base else []
    for line in lines[start:lines.index("}", start)]:
        m = FIELD.match(line)
        if not m:
            continue
        cs_type, name = m.group(2), m.group(3)
        suffix = ""
        if cs_type in C_TYPES:
            c_type = C_TYPES[cs_type]
            note = ""
        elif cs_type in ENUMS:
            c_type = "int32_t"
            note = cs_type
        elif cs_class + "." + cs_type in ARRAYS:
            c_type, suffix = ARRAYS[cs_class + "." + cs_type]
            note = cs_type
        else:
            raise SystemExit("%s.%s: no C type for %s" % (cs_class, name, cs_type))
        fields.append((c_type, name, suffix, note))
    return fields


def longest_shared_run(sequences):
    """The longest run of at least MIN_RUN entries that two of the sequences share, or None."""
    best = None
    for i, a in enumerate(sequences):
        for b in sequences[i + 1:]:
            previous = [0] * (len(b) + 1)
            for x in range(len(a)):
                current = [0] * (len(b) + 1)
                for y in range(len(b)):
                    if a[x] == b[y]:
                        current[y + 1] = previous[y] + 1
                        if current[y + 1] >= MIN_RUN and (best is None or current[y + 1] > len(best)):
                            best = tuple(a[x + 1 - current[y + 1]:x + 1])
                previous = current
    return best


def replace_run(sequence, run, name):
    result, i = [], 0
    while i < len(sequence):
        if tuple(sequence[i:i + len(run)]) == run:
            result.append(name)
            i += len(run)
        else:
            result.append(sequence[i])
            i += 1
    return result


def first_and_last(entry, runs, index):
    """The name of the first (index 0) or last (index -1) field an entry stands for."""
    while isinstance(entry, str):
        entry = runs[entry][index]
    return entry[1]


def shared_runs(records):
    """Takes each run of fields that two records (or two runs) share out into a macro of its own,
    longest first; returns the records' entries (fields and macro names) and the macros."""
    runs = {}
    while True:
        sequences = list(records.values()) + list(runs.values())
        run = longest_shared_run(sequences)
        if run is None:
            return records, runs
        name = "FIELDS_%s_TO_%s" % (first_and_last(run[0], runs, 0), first_and_last(run[-1], runs, -1))
        if name in runs:
            raise SystemExit("two shared runs are called " + name)
        records = dict((key, replace_run(entries, run, name)) for key, entries in records.items())
        runs = dict((key, replace_run(entries, run, name)) for key, entries in runs.items())
        runs[name] = list(run)


def field_lines(macro, entries):
    """An X-macro: F(R, C type, name, array length) for each field, a shared run by its macro."""
    lines = ["#define %s(F, R) \\" % macro]
    for entry in entries:
        if isinstance(entry, str):
            lines.append("\t%s(F, R) \\" % entry)
        else:
            c_type, name, suffix, note = entry
            comment = (" /* %s */" % note) if note else ""
            lines.append("\tF(R, %s, %s, %s)%s \\" % (c_type, name, suffix, comment))
    lines[-1] = lines[-1][:-2]
    return lines + [""]


def write(path, lines):
    with open(os.path.join(HERE, path), "w", encoding="utf-8", newline="\n") as f:
        f.write("\n".join(lines) + "\n")


def main():
    records = {}
    for header_name, guard, record_list in LIBRARIES:
        for cs_file, c_struct, number in record_list:
            records[c_struct] = fields_of(cs_file, c_struct)
    records, runs = shared_runs(records)
    common = [
        "/* Generated by gen_records.py: do not edit by hand, change the C# records and run the script.",
        " * The runs of fields that more than one library's records share, each written once. A record",
        " * lists its fields as F(R, C type, name, array length), R being the record: RECORD_MEMBER makes",
        " * them the struct's members, RECORD_OFFSET the field offsets of RecordLayout.c. */",
        "#ifndef RECORD_FIELDS_H",
        "#define RECORD_FIELDS_H",
        "",
        "#include <stddef.h>",
        "#include <stdint.h>",
        "",
        "#define RECORD_MEMBER(R, type, name, length) type name length;",
        "#define RECORD_OFFSET(R, type, name, length) { #name, offsetof(R, name) },",
        "",
    ]
    for name, entries in runs.items():
        common += field_lines(name, entries)
    write("RecordFields.h", common + ["#endif"])
    for header_name, guard, record_list in LIBRARIES:
        sources = ["src/%s.cs" % cs_file for cs_file, _, _ in record_list]
        header = [
            "/* Generated by gen_records.py from %s, %s and" % (sources[0], sources[1]),
            " * %s: do not edit by hand, change the C# record and run the script." % sources[2],
            " * Field order, types and 8-byte packing match the C# [StructLayout(Sequential, Pack = 8)]",
            " * classes; flags are int 0/1 and enums int, as the C# records declare them. */",
            "#ifndef %s" % guard,
            "#define %s" % guard,
            "",
            "#include \"RecordFields.h\"",
            "",
        ]
        for cs_file, c_struct, number in record_list:
            header += field_lines(c_struct + "_FIELDS", records[c_struct])
        header.append("#pragma pack(push, 8)")
        for cs_file, c_struct, number in record_list:
            header += ["", "typedef struct %s" % c_struct, "{", "\t%s_FIELDS(RECORD_MEMBER, %s)" % (c_struct, c_struct), "} %s;" % c_struct]
        header += [
            "",
            "#pragma pack(pop)",
            "",
            "/* The records by the number RecordSize and RecordFieldOffset take. */",
            "#define RECORDS(RECORD) %s" % " ".join("RECORD(%d, %s)" % (number, c_struct) for _, c_struct, number in record_list),
            "",
            "#endif",
        ]
        write(header_name, header)


if __name__ == "__main__":
    main()
