/* The size and field offsets of each record, for the layout tests (RecordSize, RecordFieldOffset);
 * built into each library, whose header CMakeLists.txt names in LIBRARY_HEADER. */
#include <string.h>
#include LIBRARY_HEADER

typedef struct { const char *name; size_t offset; } FieldOffset;

#define FIELD_TABLE(number, record) static const FieldOffset record##Fields[] = { record##_FIELDS(RECORD_OFFSET, record) };
RECORDS(FIELD_TABLE)

#define SIZE_CASE(number, record) case number: return (int)sizeof(record);
#define FIELDS_CASE(number, record) case number: fields = record##Fields; count = sizeof(record##Fields) / sizeof(FieldOffset); break;

PE_EXPORT int RecordSize(int record)
{
	switch (record)
	{
	RECORDS(SIZE_CASE)
	default: return -1;
	}
}

PE_EXPORT int RecordFieldOffset(int record, const char *name)
{
	const FieldOffset *fields;
	size_t count, i;
	switch (record)
	{
	RECORDS(FIELDS_CASE)
	default: return -1;
	}
	for (i = 0; i < count; i++)
	{
		if (strcmp(fields[i].name, name) == 0)
		{
			return (int)fields[i].offset;
		}
	}
	return -1;
}
